using UnityEngine;

/// <summary>
/// The spinning tower: builds the level's floors below the ball's start, with the ground under the
/// last one.
/// </summary>
public class GroundControl : MonoSingleton<GroundControl>
{
    /// <summary>Degrees turned each frame.</summary>
    public float speed = 2;
    /// <summary>The bottom platform.</summary>
    public Transform ground;
    public float floorSpace = 2;

    protected override void Init()
    {
        InitFoolrs();
    }

    protected override void UnInit()
    {
    }

    void Update()
    {
        transform.Rotate(new Vector3(0, speed, 0));
    }

    /// <summary>
    /// Level n has 10 + 2n floors (at most 50) and n - 1 black pieces on each floor (at most 4).
    /// </summary>
    public void InitFoolrs()
    {
        int level = Singleton<StackBall_DataManager>.Instance.data.currentLv;
        int floorCount = Mathf.Min(10 + 2 * level, 50);
        int blackCount = Mathf.Min(level - 1, 4);
        float startY = MonoSingleton<StackBall_GameManager>.Instance.player_ball.transform.position.y;
        GameObject floorPrefab = Singleton<StackBall_ResManager>.Instance.LoadeGameObjectPrefabs("Prefabs/Floor");
        for (int i = 0; i < floorCount; i++)
        {
            GameObject floor = Instantiate(floorPrefab, transform);
            floor.transform.position = new Vector3(transform.position.x, startY - floorSpace * (i + 1), transform.position.z);
            foreach (int index in TitleData.RandomNum(blackCount, floor.transform.childCount))
            {
                GameObject piece = floor.transform.GetChild(index).gameObject;
                piece.tag = "black";
                piece.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
            }
        }
        ground.position = new Vector3(ground.position.x, startY - floorSpace * (floorCount + 1), ground.position.z);
    }

    public void RecyclingFloors()
    {
        foreach (Transform item in transform)
        {
            if (item != ground)
            {
                Destroy(item.gameObject);
            }
        }
    }
}
