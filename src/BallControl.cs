/*
 * Drives the player ball and its camera: it spawns the skinned ball model, turns press and release
 * into a fast fall or a normal bounce, fills the charge bar from the run of smashes while the
 * press is held, switches into and out of a timed invincible state, and keeps the level-progress
 * bar and score text up to date. The press methods only flip state and physics settings, and
 * FixedUpdate does the work each physics step. Start must run after Awake because it reads the
 * spawned model. InitData and ResetData are called from outside to begin a round or to revive.
 */
using UnityEngine;

public class BallControl : MonoBehaviour
{

    public Transform mainCam;
    private Vector3 mainCamStartPos;
    public float camMoveSpeed;
    public float camPosOffset = 55;
    public float Acceleration;
    public float MaxVelocityY = -5;
    public float MinVelocityY = -8;
    public float MinRotatingSpeed = 0.6f;
    private float invincibleTime = 0f;
    /// <summary>
    /// Number of smashes needed to fill the charge bar; a count above it makes the ball invincible.
    /// </summary>
    public float startInvincibleCount = 20;//发射条设置回复结束时间，40就低了，25勉强，20刚刚好
    public bool isPlaying = false;
    private float MaxRotatingSpeed;
    public Transform dibeiji;
    public bool isStartInvincible = false;
    /// <summary>
    /// Charge bar fill read when a press begins, turned back into a smash count.
    /// </summary>
    private float sliderPercentage;//飞天弹之前的充量
    private GameObject invincibleParticle;
    private StackBall_PlayerBall playerBall;
    private Vector3 camPos;
    private float startPosY;
    private GameObject ball;
    private StackBall_GameData data;
    private Color nowColor;
    void Awake()
    {
        //播放小球的模型
        data = Singleton<StackBall_DataManager>.Instance.data;
        string PrefabPath = Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(data.skinID).PrefabPath;
        // The model becomes a child of this object, so Start can read its components and children.
        ball = Instantiate(Singleton<StackBall_ResManager>.Instance.LoadeGameObjectPrefabs(PrefabPath), transform);
    }

    // Start is called before the first frame update
    void Start()
    {

        startPosY = ball.transform.position.y;
        playerBall = ball.transform.GetComponent<StackBall_PlayerBall>();
        // The star effect is found by child index in the model, so each skin prefab must keep that
        // layout.
        invincibleParticle = ball.transform.GetChild(1).GetChild(1).gameObject;
        mainCamStartPos = mainCam.position;
        // The ground's rotation speed at start counts as the normal speed; holding slows it and
        // release restores it.
        MaxRotatingSpeed = MonoSingleton<GroundControl>.Instance.speed;
        ColorUtility.TryParseHtmlString("#" + Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(Singleton<StackBall_DataManager>.Instance.data.skinID).WaterStain, out nowColor);
        dibeiji.GetComponent<Renderer>().material.SetColor("_TintColor", nowColor);
        InitData();
    }

    public void OnButtonDown()
    {
        // When a new press starts while a charge is still draining, the count is rebuilt from the
        // bar, so it continues where the drain left it: a fill of 0.5 with a count of 20 gives
        // int(10.0) = 10.
        if (playerBall.moveKillCount != 0 && !playerBall.isInvincible)//有撞击数且没有无敌
        {
            sliderPercentage = MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount;//把条子的量记录一下
            playerBall.moveKillCount = (int)(sliderPercentage * startInvincibleCount);//把撞击数记录过去
        }
        OnButtonDownLong(true);
        MonoSingleton<StackBall_GamePanel>.Instance.imgStartTip.SetActive(false);
        // With no drag, no gravity and a trigger collider, the ball falls at the speed FixedUpdate
        // sets and passes through floors instead of bouncing.
        playerBall.playerRigibody.drag = 0;
        playerBall.playerCollider.isTrigger = true;
        playerBall.playerRigibody.useGravity = false;
        playerBall.isCamFollow = false;
    }
    //----小球下落机制、飞天机制
    public void OnButtonUp()
    {
        OnButtonDownLong(false);
        // Release ends the smash streak and puts back the bouncing physics, the camera follow
        // height and the normal ground speed.
        playerBall.killCount = 0;
        playerBall.playerRigibody.drag = 1;
        playerBall.playerCollider.isTrigger = false;
        playerBall.playerRigibody.useGravity = true;
        playerBall.isCamFollow = true;
        MonoSingleton<GroundControl>.Instance.speed = MaxRotatingSpeed;
        StackBall_PlayerBall.pitch = 1f;

    }

    private void OnButtonDownLong(bool _isdown)
    {
        isPlaying = _isdown;
    }
    //----

    private void FixedUpdate()
    {
        if (isPlaying)//按住之后的下落
        {
            MonoSingleton<GroundControl>.Instance.speed = MinRotatingSpeed;
            playerBall.playerRigibody.AddForce(Vector3.down * Acceleration, ForceMode.Acceleration);
            // The vertical speed is held between -8 and -5 and the side speeds are set to zero, so
            // the ball falls straight down at a steady rate.
            playerBall.playerRigibody.velocity = new Vector3(0, Mathf.Clamp(playerBall.playerRigibody.velocity.y, MinVelocityY, MaxVelocityY), 0);
            if (!playerBall.isInvincible)//不是无敌状态下
            {
                if (playerBall.moveKillCount > 3)//大于3个撞击
                {
                    MonoSingleton<StackBall_GamePanel>.Instance.imgSld.SetActive(true);//显示出滑条
                    // The count is divided by a float field, so the division is not integer: 10
                    // smashes out of 20 gives 0.5.
                    MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = playerBall.moveKillCount / startInvincibleCount;//数值开始增加
                    // In FixedUpdate, Unity's Time.deltaTime gives the fixed step. This time is
                    // later drained while the button is up.
                    invincibleTime += Time.deltaTime;//开始计时
                }
                // The count must go above the threshold, so with 20 the 21st smash starts
                // invincibility.
                if (playerBall.moveKillCount > startInvincibleCount)//当撞击大于20次后
                {
                    AudioManager.Instance.PlaySound(13, 1);//飞起来的声音
                    MonoSingleton<StackBall_GamePanel>.Instance.flyImg.SetActive(true);
                    MonoSingleton<StackBall_GamePanel>.Instance.flyImg.transform.GetChild(2).gameObject.SetActive(true);
                    // A 2.5 time matches the fill of 1, because the invincible branch below shows
                    // time × 0.4.
                    invincibleTime = 2.5f;
                    MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = 1;
                    MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadSprits("wudi");//无敌之后改变图片
                    playerBall.isInvincible = true;
                }
            }
        }
        else if (!isPlaying)//不是按住的状态，这一块不常用
        {
            // After release the charge drains at full speed with a fill of time / 1.5. Once it
            // reaches 0.01 or less, the streak and the bar are cleared.
            if (invincibleTime > 0.01f)//这时候的invincibleTime为2，根据滑杆的运动来  0.01秒之后
            {
                if (!playerBall.isInvincible)
                {
                    invincibleTime -= Time.deltaTime;
                    MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = invincibleTime / 1.5f;
                }
            }
            else//小于0.01秒之后
            {
                playerBall.moveKillCount = 0;
                //invincibleImg 跑完，隐藏有关滑条
                MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = 0;
                MonoSingleton<StackBall_GamePanel>.Instance.imgSld.SetActive(false);
            }
        }
        // Progress is the distance fallen over the distance to the ground: a start at 10, a ground
        // at -40 and the ball at -15 give 25 / 50 = 0.5.
        MonoSingleton<StackBall_GamePanel>.Instance.imgLvSld.fillAmount = (startPosY - ball.transform.position.y) / (startPosY - MonoSingleton<GroundControl>.Instance.ground.position.y);
        MonoSingleton<StackBall_GamePanel>.Instance.txtCurrentScore.text = Singleton<StackBall_DataManager>.Instance.currentCount + "";
        if (playerBall.isInvincible)
        {
            // Clearing the count on every step means smashes made while invincible never start a
            // new charge.
            playerBall.moveKillCount = 0; //无敌之后再打砸不破了
            invincibleParticle.SetActive(true);//播放星光的特效
            invincibleTime -= Time.deltaTime;
            // The fill goes down with time: 2.5 × 0.4 = 1 at the start and 0 at the end. The flame
            // swap at 0.6 or less is shown only once.
            MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = invincibleTime * 0.4f;
            if (invincibleTime <= 0.6f && !MonoSingleton<StackBall_GamePanel>.Instance.imgSld.transform.GetChild(1).gameObject.active)
            {
                MonoSingleton<StackBall_GamePanel>.Instance.imgSld.transform.GetChild(1).gameObject.SetActive(true);//变火焰效果

            }
            // When the time runs out, the charge sprite comes back and the bar, flame and star
            // effect are hidden.
            if (invincibleTime <= 0)
            {
                invincibleTime = 0;
                MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadSprits("xuli");//还原蓄力图片设计
                MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = 0;
                MonoSingleton<StackBall_GamePanel>.Instance.imgSld.SetActive(false);
                MonoSingleton<StackBall_GamePanel>.Instance.imgSld.transform.GetChild(1).gameObject.SetActive(false);//关闭火焰效果
                invincibleParticle.SetActive(false);//隐藏特效
                playerBall.isInvincible = false;//取消无敌状态

            }
        }

    }

    /// <summary>
    /// Runs after physics and movement, so the camera follows the ball's final position in each
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        //当小球不是在地面上时
        if (mainCam.position.y - MonoSingleton<GroundControl>.Instance.ground.position.y > 59)
        {
            //摄像机跟随
            if (playerBall.isCamFollow)
            {
                // Taking the minimum lets the camera only move down. With the camera at 100 and an
                // offset of 55, a ball at 40 gives a target of 95, while a ball at 50 leaves it at
                // 100. When following, it uses the recorded bounce height instead of the ball
                // itself.
                camPos = new Vector3(mainCam.position.x, Mathf.Min(playerBall.playerHight, mainCam.position.y - camPosOffset) + camPosOffset, mainCam.position.z);
            }
            else
            {
                camPos = new Vector3(mainCam.position.x, Mathf.Min(playerBall.transform.position.y, mainCam.position.y - camPosOffset) + camPosOffset, mainCam.position.z);
            }
            // camMoveSpeed is used as the Lerp fraction on each frame, so a value of 1 snaps the
            // camera and smaller values ease it.
            mainCam.position = Vector3.Lerp(mainCam.position, camPos, camMoveSpeed);
        }
        else
        {
            //摄像机不在空中时
            mainCam.position = new Vector3(mainCam.position.x, MonoSingleton<GroundControl>.Instance.ground.position.y + 59, mainCam.position.z);
        }
        
        
    }
    /// <summary>
    /// 初始化一盘游戏状态
    /// </summary>
    public void InitData()
    {
        playerBall.isCamFollow = true;
        MonoSingleton<GroundControl>.Instance.speed = MaxRotatingSpeed;
        invincibleParticle.SetActive(false);
        playerBall.playerRigibody.drag = 1;
        playerBall.transform.localPosition = Vector3.zero;
        playerBall.isGameOver = false;
        playerBall.playerHight = 0;
        playerBall.killCount = 0;
        playerBall.moveKillCount = 0;
        StackBall_PlayerBall.pitch = 1;
        mainCam.position = mainCamStartPos;
        invincibleTime = 0;
        MonoSingleton<StackBall_GamePanel>.Instance.imgSld.SetActive(false);
        MonoSingleton<StackBall_GamePanel>.Instance.imgStartTip.SetActive(true);
        ball.SetActive(true);
    }
    /// <summary>
    /// Revives the ball with 2.5 time units of invincibility and a full bar, so it can break
    /// through whatever ended the run.
    /// </summary>
    public void ResetData()
    {
        playerBall.playerRigibody.drag = 1;
        MonoSingleton<GroundControl>.Instance.speed = MaxRotatingSpeed;
        playerBall.gameObject.SetActive(true);
        playerBall.isInvincible = true;
        playerBall.killCount = 0;
        playerBall.moveKillCount = 0;
        StackBall_PlayerBall.pitch = 1;
        invincibleTime = 2.5f;
        MonoSingleton<StackBall_GamePanel>.Instance.invincibleImg.fillAmount = 1;
        MonoSingleton<StackBall_GamePanel>.Instance.imgSld.SetActive(true);
    }

}
