/*
 * Caches Resources loads: prefabs by path and sprites by name under Sprites/, each kept in a
 * dictionary, plus ball and card sprite arrays filled on their first request. Later calls return
 * the same cached objects. Release through Singleton clears every cache via UnInit, and the next
 * Instance starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads prefabs and sprites through Resources, each once.
/// </summary>
public class StackBall_ResManager : Singleton<StackBall_ResManager>
{
    private Dictionary<string, GameObject> prefabs;
    private Dictionary<string, Sprite> sprites;
    private Sprite[] ballSprites;
    private Sprite[] cardSprites;

    protected override void Init()
    {
        prefabs = new Dictionary<string, GameObject>();
        sprites = new Dictionary<string, Sprite>();
    }

    protected override void UnInit()
    {
        prefabs = null;
        sprites = null;
        ballSprites = null;
        cardSprites = null;
    }

    public GameObject LoadeGameObjectPrefabs(string path)
    {
        if (!prefabs.ContainsKey(path))
        {
            // Resources.Load gives null for a missing asset, and that null is stored too, so the
            // key exists and the load is not tried again.
            prefabs[path] = Resources.Load<GameObject>(path);
        }
        return prefabs[path];
    }

    public Sprite LoadSprits(string name)
    {
        if (!sprites.ContainsKey(name))
        {
            sprites[name] = Resources.Load<Sprite>("Sprites/" + name);
        }
        return sprites[name];
    }

    /// <summary>
    /// Index = ball level (1..30); 31 and 32 are the two eggs.
    /// </summary>
    public Sprite[] LoadBallSprits()
    {
        if (ballSprites == null)
        {
            // Slots 0 to 32; slot 0 is loaded from Sprites/Balls/0 as well and stays null if that
            // sprite is absent.
            ballSprites = new Sprite[33];
            for (int i = 0; i < ballSprites.Length; i++)
            {
                ballSprites[i] = Resources.Load<Sprite>("Sprites/Balls/" + i);
            }
        }
        return ballSprites;
    }

    /// <summary>
    /// One sprite a store card, index = card ID - 1.
    /// </summary>
    public Sprite[] LoadCardsSprits()
    {
        if (cardSprites == null)
        {
            // The size follows the store table's row count, and with 8 rows it loads
            // Sprites/Cards/1 to Sprites/Cards/8. This first call also makes
            // StackBall_BinDataReader read its tables if nothing has yet.
            cardSprites = new Sprite[Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigList().Count];
            for (int i = 0; i < cardSprites.Length; i++)
            {
                cardSprites[i] = Resources.Load<Sprite>("Sprites/Cards/" + (i + 1));
            }
        }
        return cardSprites;
    }
}
