/*
 * Runs the settings panel with three on/off buttons. The music and sound buttons read their state
 * from PlayerPrefs volumes through AudioManager's keys. The vibration button reads and writes
 * isShake on the shared game data and saves it as JSON. Each show redraws the three sprites from
 * the stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackBall_SetPanel : MonoBehaviour
{

    public Button closeBtn;
    public Button btnMusicCol;
    public Button btnSfxCol;
    public Button btnShakeCol;

    public Sprite open;
    public Sprite close;
    private StackBall_GameData data;
    private void OnEnable()
    {
        data = Singleton<StackBall_DataManager>.Instance.data;
        // Only volumes of exactly 0 or 1 set a sprite. Any other stored value leaves the button's
        // current sprite in place.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 0)
        {
            btnMusicCol.GetComponent<Image>().overrideSprite = close;
        }
        else if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            btnMusicCol.GetComponent<Image>().overrideSprite = open;
        }


        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 0)
        {
            btnSfxCol.GetComponent<Image>().overrideSprite = close;
        }
        else if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            btnSfxCol.GetComponent<Image>().overrideSprite = open;
        }

        if (data.isShake)
        {
            btnShakeCol.GetComponent<Image>().overrideSprite = open;
        }
        else if (!data.isShake)
        {
            btnShakeCol.GetComponent<Image>().overrideSprite = close;
        }
    }

    /// <summary>
    /// Listeners are added in Start, so they are added once even though OnEnable runs on every
    /// show.
    /// </summary>
    void Start()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        btnMusicCol.onClick.AddListener(BtnMusicColClick);
        btnSfxCol.onClick.AddListener(BtnSfxColClick);
        btnShakeCol.onClick.AddListener(BtnShakeColClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    private void BtnMusicColClick()
    {
        // Flips between 0 and 1 based on the stored value. A value in between, such as 0.5, makes
        // the click do nothing.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 0)
        {
            AudioManager.Instance.ChangeMusicVolume(1);
            btnMusicCol.GetComponent<Image>().overrideSprite = open;
        }
        else if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            AudioManager.Instance.ChangeMusicVolume(0);
            btnMusicCol.GetComponent<Image>().overrideSprite = close;
        }
    }

    /// <summary>
    /// 音效
    /// </summary>
    private void BtnSfxColClick()
    {
        // Uses the same 0/1 flip for the sound-effect volume. A value in between is also ignored.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 0)
        {
            AudioManager.Instance.ChangeSoundVolume(1);
            btnSfxCol.GetComponent<Image>().overrideSprite = open;
        }
        else if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            AudioManager.Instance.ChangeSoundVolume(0);
            btnSfxCol.GetComponent<Image>().overrideSprite = close;
        }
    }

    /// <summary>
    /// 碰撞震动
    /// </summary>
    private void BtnShakeColClick()
    {
        if (data.isShake)
        {
            data.isShake = false;
            btnShakeCol.GetComponent<Image>().overrideSprite = close;
        }
        else if (!data.isShake)
        {
            data.isShake = true;
            btnShakeCol.GetComponent<Image>().overrideSprite = open;
        }
        // Assigns the object back so the manager holds this exact data object when SaveByJson
        // writes it.
        Singleton<StackBall_DataManager>.Instance.data = data;

        Singleton<StackBall_DataManager>.Instance.SaveByJson();

    }




    private void CloseBtnClick()
    {
        // Hiding the panel is all the closing does. Each setting was already applied when its
        // button was clicked.
        AudioManager.Instance.PlaySound(21);
        this.gameObject.SetActive(false);
    }
    
}
