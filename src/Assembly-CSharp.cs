/*
 * Unity components for a plane game's menus and in-game HUD: picking a plane, picking a level, a
 * direction pointer, a chase camera, sound playback, fuel and speed readouts, and pause and
 * game-over panels. Choices pass between scenes through static fields on Common (cur_AirPlane,
 * cur_lv, is_play_sound) and through Save, so a value set before SceneManager.LoadScene is read by
 * components in the next scene. Several classes publish themselves in a static instance during
 * Start or Awake, and other code reaches them through it. Locked planes and levels go through
 * AndroidTool.single.CallAdEvent, which is handed UnlockAirplane or UnlockLv as its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectAirPlane : MonoBehaviour
{
	public Transform AirPlanePar;

	public GameObject Btn_Left_Go;

	public GameObject Btn_Right_Go;

	public Sprite Spr_choose;

	public Sprite Spr_choosing;

	public Sprite Spr_lock;

	public Image Img_Choose;

	public GameObject Pan_Mode;

	public static SelectAirPlane instance;


	/// <summary>
	/// Child index under AirPlanePar of the plane on show; the arrow buttons keep it in
	/// 0..childCount-1 by hiding the arrow that would step past either end.
	/// </summary>
	private int index;

	private void Start()
	{
		SelectAirPlane.instance = this;
		this.index = Save.GetCur_Plane();
		Common.cur_AirPlane = this.index;
		this.AirPlanePar.GetChild(this.index).gameObject.SetActive(true);
		if (this.index >= this.AirPlanePar.childCount - 1)
		{
			this.Btn_Right_Go.SetActive(false);
		}
		else if (this.index <= 0)
		{
			this.Btn_Left_Go.SetActive(false);
		}
		this.Img_Choose.sprite = this.Spr_choosing;
	}

	public void Btn_Left()
	{
		// A step left always leaves a right neighbour, so the right arrow is shown again before
		// moving.
		this.Btn_Right_Go.SetActive(true);
		this.AirPlanePar.GetChild(this.index).gameObject.SetActive(false);
		this.index--;
		this.AirPlanePar.GetChild(this.index).gameObject.SetActive(true);
		if (this.index <= 0)
		{
			this.Btn_Left_Go.SetActive(false);
		}
		// The plane in use shows Spr_choosing, another unlocked plane Spr_choose, and a locked one
		// Spr_lock; Btn_Right applies the same rule.
		if (this.index == Common.cur_AirPlane)
		{
			this.Img_Choose.sprite = this.Spr_choosing;
		}
		else if (Save.Get_plane_lock_data(this.index))
		{
			this.Img_Choose.sprite = this.Spr_choose;
		}
		else
		{
			this.Img_Choose.sprite = this.Spr_lock;
		}
	}

	public void Btn_Right()
	{
		this.Btn_Left_Go.SetActive(true);
		this.AirPlanePar.GetChild(this.index).gameObject.SetActive(false);
		this.index++;
		this.AirPlanePar.GetChild(this.index).gameObject.SetActive(true);
		if (this.index >= this.AirPlanePar.childCount - 1)
		{
			this.Btn_Right_Go.SetActive(false);
		}
		if (this.index == Common.cur_AirPlane)
		{
			this.Img_Choose.sprite = this.Spr_choosing;
		}
		else if (Save.Get_plane_lock_data(this.index))
		{
			this.Img_Choose.sprite = this.Spr_choose;
		}
		else
		{
			this.Img_Choose.sprite = this.Spr_lock;
		}
	}

	public void Btn_Choose()
	{
		// Choosing the plane already in use does nothing.
		if (Common.cur_AirPlane == this.index)
		{
			return;
		}
		if (!Save.Get_plane_lock_data(this.index))
		{
			// In the macOS editor a locked plane does nothing; elsewhere the ad call runs and
			// UnlockAirplane follows as its callback.
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				MonoBehaviour.print("IosUnlockAirplane");
				MonoBehaviour.print("调用激励视频");
				AndroidTool.single.CallAdEvent(AndroidToolEnum.Plan, this.UnlockAirplane);
			}
		}
		else
		{
			SoundManager.Instance.PlaySound("Button");
			Common.cur_AirPlane = this.index;
			Save.SetCur_Plane(this.index);
			this.Img_Choose.sprite = this.Spr_choosing;
		}
	}

	/// <summary>
	/// Reads index when it runs, not when the ad was requested, so it acts on whichever plane is
	/// shown at that moment.
	/// </summary>
	public void UnlockAirplane()
	{
		Debug.Log("观看视频解锁飞机");
		// Unlocks the plane and also makes it current, both in storage and in Common.
		Save.Set_plane_lock_data(this.index, "true");
		Save.SetCur_Plane(this.index);
		Common.cur_AirPlane = this.index;
		this.Img_Choose.sprite = this.Spr_choosing;
	}

	public void Btn_BackHome()
	{
		// Loads the scene at build index 0.
		SceneManager.LoadScene(0);
	}

	public void Btn_SeletLv()
	{
		SoundManager.Instance.PlaySound("Button");
		GameController.Instance.game_mode = GAME_MODE.GAME_LV;
		SceneManager.LoadScene("SelectLv");
		// LoadScene finishes on a later frame, so this call still runs in the current scene.
		AndroidTool.single.ShowInterstitial();
	}

	public void Btn_Freedom()
	{
		SoundManager.Instance.PlaySound("Button");
		GameController.Instance.game_mode = GAME_MODE.GAME_FREE;
		SceneManager.LoadScene("Freedom");
	}

	public void Btn_CloseMode()
	{
		this.Pan_Mode.SetActive(false);
	}

	public void Btn_OpenMode()
	{
		AndroidTool.single.ShowInterstitial();
		this.Pan_Mode.SetActive(true);
	}
}

public class SelectLv : MonoBehaviour
{
	public Transform pan_selectLv;

	public Sprite Img_lock;

	public static SelectLv instance;

	private void Start()
	{
		SelectLv.instance = this;
		// Slot 0, level 1, is stored as unlocked before any flags are read.
		Save.Set_level_lock_data(0, "true");
		// Slot i is level i+1, and the bound stops one short, so the last child is never restyled.
		// For example, 11 children give slots 0..9.
		for (int i = 0; i < this.pan_selectLv.childCount - 1; i++)
		{
			MonoBehaviour.print("data.level_lock_data[i]" + Save.Get_level_lock_data(i));
			if (Save.Get_level_lock_data(i))
			{
				// Img_lock is set where the flag is true, so it marks playable levels.
				this.pan_selectLv.GetChild(i).GetComponent<Image>().sprite = this.Img_lock;
			}
		}
	}

	/// <summary>
	/// lab_lv is 1-based. Values above game_text.Length return early; with 10 texts, 11 is ignored.
	/// </summary>
	public void SelectLevel(int lab_lv)
	{
		if (lab_lv > Common.game_text.Length)
		{
			return;
		}
		// cur_lv is set before the lock check so UnlockLv and the Game scene both read this level.
		Common.cur_lv = lab_lv;
		if (!Save.Get_level_lock_data(lab_lv - 1))
		{
			MonoBehaviour.print("观看视频解锁第" + lab_lv + "关");
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				MonoBehaviour.print("调用激励视频");
				AndroidTool.single.CallAdEvent(AndroidToolEnum.Level, this.UnlockLv);
			}
		}
		else
		{
			MonoBehaviour.print(lab_lv);
			SceneManager.LoadScene("Game");
			SoundManager.Instance.PlaySound("Button");
		}
	}

	public void UnlockLv()
	{
		// Converts cur_lv back to its 0-based slot. It does not load the level, so the player taps
		// again to play.
		this.pan_selectLv.GetChild(Common.cur_lv - 1).GetComponent<Image>().sprite = this.Img_lock;
		Save.Set_level_lock_data(Common.cur_lv - 1, "true");
	}

	public void Btn_BackHome()
	{
		SceneManager.LoadScene("Main");
	}
}

public class sign_pointer : MonoBehaviour
{
	public RectTransform Img_sign_pointer;

	public GameObject waring;

	private void Start()
	{
		// The pointer is hidden for levels 1 and 2.
		if (Common.cur_lv < 3)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (GameController.Instance.game_state != GAME_STATE.WIN)
		{
			Vector2 nextPassDir = Plane.Instance.GetNextPassDir();
			MonoBehaviour.print(nextPassDir);
			// Places the pointer 300 units along the direction; a unit vector puts it on a circle
			// of radius 300.
			this.Img_sign_pointer.localPosition = new Vector3(nextPassDir.x * 300f, nextPassDir.y * 300f, 0f);
			// Atan2(x, y) measures the angle from the up axis and UI Z rotation runs
			// counterclockwise, so it is negated; Rad2Deg turns radians into degrees. Example:
			// (1, 0) gives 90, so the arrow turns -90 and points right.
			this.Img_sign_pointer.localEulerAngles = new Vector3(0f, 0f, -Mathf.Atan2(nextPassDir.x, nextPassDir.y) * Mathf.Rad2Deg);
			// Turns the whole dial by the plane's yaw so it follows the plane's heading.
			base.transform.localEulerAngles = new Vector3(0f, 0f, Plane.Instance.transform.localEulerAngles.y);
			// The activeSelf checks mean SetActive is only called when the warning's state has to
			// change.
			if (nextPassDir.x < 0f && !this.waring.activeSelf)
			{
				this.waring.SetActive(true);
			}
			else if (nextPassDir.x >= 0f && this.waring.activeSelf)
			{
				this.waring.SetActive(false);
			}
		}
	}
}

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour
{
	public Transform[] all_target;

	private Transform target;

	public float distance = 10f;

	public float height = 5f;

	public float heightDamping = 2f;

	public float rotationDamping = 3f;

	private void Start()
	{
		// Only the first entry is ever followed in this class.
		this.target = this.all_target[0];
	}

	private void LateUpdate()
	{
		// Unity's boolean test on a Transform is false for both null and destroyed objects.
		if (!this.target)
		{
			return;
		}
		float wantedRotationAngle = this.target.eulerAngles.y;
		float wantedHeight = this.target.position.y + this.height;
		float currentRotationAngle = base.transform.eulerAngles.y;
		float currentHeight = base.transform.position.y;
		// Damping times deltaTime is the lerp factor. With rotationDamping 3 at 60 fps that is
		// 0.05, so each frame closes 5% of the angle gap.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
		// Rebuilds the position from the target each frame: distance back along the damped yaw,
		// then y replaced by the damped height. A target at the origin with yaw 0 and distance 10
		// gives (0, currentHeight, -10).
		base.transform.position = this.target.position;
		base.transform.position -= currentRotation * Vector3.forward * this.distance;
		base.transform.position = new Vector3(base.transform.position.x, currentHeight, base.transform.position.z);
		// Aims at the target only after the final position is set.
		base.transform.LookAt(this.target);
	}

	private void OnDisable()
	{
		base.transform.LookAt(this.target);
	}
}

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioSource MusicPlayer;

	public AudioSource SoundPlayer;

	private void Awake()
	{
		SoundManager.Instance = this;
	}

	public void PlayMusic()
	{
		if (!Common.is_play_sound)
		{
			return;
		}
		// Music is toggled by activating or deactivating the player's GameObject, not by calling
		// Play or Stop.
		this.MusicPlayer.gameObject.SetActive(true);
	}

	public void StopMusic()
	{
		this.MusicPlayer.gameObject.SetActive(false);
	}

	public void PlaySound(string name)
	{
		if (!Common.is_play_sound)
		{
			return;
		}
		// Loads Resources/AudioClips/<name> on every call.
		AudioClip audioClip = Resources.Load<AudioClip>("AudioClips/" + name);
		this.SoundPlayer.clip = audioClip;
		this.SoundPlayer.PlayOneShot(audioClip);
	}

	public void StopSound()
	{
		this.SoundPlayer.Stop();
	}
}

public class speedmeter : MonoBehaviour
{
	private static speedmeter instance;

	public Image oil_spr;

	public Text tex_speed;

	public GameObject red_oil_go;

	/// <summary>
	/// This default is replaced in Awake.
	/// </summary>
	private float oil_max_num = 10f;

	public float oil_num;

	public static speedmeter Instance
	{
		get
		{
			if (speedmeter.instance == null)
			{
				speedmeter.instance = new speedmeter();
			}
			return speedmeter.instance;
		}
	}

	private void Awake()
	{
		speedmeter.instance = this;
		// cur_lv is 1-based, so minus one indexes the per-level tables.
		this.oil_max_num = Common.game_max_oil[Common.cur_lv - 1];
		if (GameController.Instance.game_mode == GAME_MODE.GAME_LV)
		{
			// Level mode starts at a fraction of max: a max of 10 with game_oil 0.6 gives 6.
			this.oil_num = this.oil_max_num * Common.game_oil[Common.cur_lv - 1];
		}
		else
		{
			this.oil_num = this.oil_max_num;
		}
	}

	public void UpdateOil(float _oil_num)
	{
		// The argument is a delta, so a negative value drains fuel. The gauge fill is fuel divided
		// by max.
		this.oil_num += _oil_num;
		this.oil_spr.fillAmount = this.oil_num / this.oil_max_num;
		// The red warning turns on at a fifth of max, which is 2 for a max of 10; nothing here
		// turns it off.
		if (this.oil_num <= this.oil_max_num / 5f)
		{
			this.red_oil_go.SetActive(true);
		}
	}

	public void UpdateSpeed(int _speed)
	{
		if (_speed < 100)
		{
			// Only adds one leading zero, so 5 shows as "05" and 45 as "045".
			this.tex_speed.text = "0" + _speed;
		}
		else
		{
			this.tex_speed.text = _speed.ToString();
		}
	}
}

public class Splash : MonoBehaviour
{
	private void Start()
	{
		SceneManager.LoadScene("Main");
	}
}

public class test : MonoBehaviour
{
	public Transform A;

	public Transform B;

	public Transform C;

	private void Update()
	{
		Vector3 position = this.A.position;
		// Rotates this object's position about the up axis by A's yaw, then takes A's position
		// minus it.
		Vector3 turned = Quaternion.AngleAxis(this.A.localEulerAngles.y, Vector3.up) * base.transform.position;
		float x = position.x - turned.x;
		// Builds a 2D direction from the negated z and x differences and normalizes it.
		Vector2 dir = new Vector2(-(position.z - turned.z), -x).normalized;
		MonoBehaviour.print(dir);
		this.C.localPosition = new Vector3(dir.x * 300f, dir.y * 300f, 0f);
		// Same angle mapping as the pointer, with 90 degrees added.
		this.C.localEulerAngles = new Vector3(0f, 0f, -Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg + 90f);
	}
}

public class UIManager : MonoBehaviour
{
	private static UIManager instance;

	public GameObject Pause_panel;

	public Text tex_lv;

	public Text tex_mssion;

	public Sprite Spr_Win;

	public Sprite Spr_Lose;

	public GameObject Panel_GameOver;

	public Transform sound;

	public GameObject Btn_Next_GO;

	private bool is_win;

	public static UIManager Instance
	{
		get
		{
			if (UIManager.instance == null)
			{
				UIManager.instance = new UIManager();
			}
			return UIManager.instance;
		}
	}

	private void Awake()
	{
		UIManager.instance = this;
	}

	private void Start()
	{
		// Child 0 is the sound-on icon and child 1 the sound-off icon; Btn_Sound reads child 0 to
		// decide which way to toggle.
		if (!Common.is_play_sound)
		{
			this.sound.GetChild(0).gameObject.SetActive(false);
			this.sound.GetChild(1).gameObject.SetActive(true);
		}
		this.tex_lv.text = "第 " + Common.cur_lv + " 关";
		this.tex_mssion.text = "任务内容：" + Common.game_text[Common.cur_lv - 1];
	}

	public void Btn_Pause()
	{
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			MonoBehaviour.print("IosBtn_Pause");
			AndroidTool.single.ShowInterstitial();
		}
		SoundManager.Instance.PlaySound("Button");
		// timeScale stays set across scene loads, so every way out of pause sets it back to 1,
		// including before LoadScene.
		Time.timeScale = 0f;
		this.Pause_panel.SetActive(true);
	}

	public void Btn_Sound()
	{
		if (this.sound.GetChild(0).gameObject.activeSelf)
		{
			this.sound.GetChild(0).gameObject.SetActive(false);
			this.sound.GetChild(1).gameObject.SetActive(true);
			Common.is_play_sound = false;
			Plane.Instance.GetComponent<AudioSource>().Stop();
		}
		else
		{
			this.sound.GetChild(0).gameObject.SetActive(true);
			this.sound.GetChild(1).gameObject.SetActive(false);
			Common.is_play_sound = true;
			Plane.Instance.GetComponent<AudioSource>().Play();
		}
	}

	public void Btn_BackHome()
	{
		SoundManager.Instance.StopSound();
		SoundManager.Instance.PlaySound("Button");
		Time.timeScale = 1f;
		SceneManager.LoadScene("Main");
	}

	public void Btn_Resume()
	{
		Time.timeScale = 1f;
		SoundManager.Instance.PlaySound("Button");
		this.Pause_panel.SetActive(false);
	}

	public void Btn_Restart()
	{
		SoundManager.Instance.StopSound();
		SoundManager.Instance.PlaySound("Button");
		Time.timeScale = 1f;
		if (GameController.Instance.game_mode == GAME_MODE.GAME_LV)
		{
			SceneManager.LoadScene("Game");
		}
		else
		{
			SceneManager.LoadScene("Freedom");
		}
	}

	public void Btn_Next()
	{
		// After a loss, Next stops here.
		if (GameController.Instance.game_state == GAME_STATE.LOSE)
		{
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				MonoBehaviour.print("IosUnlockLv");
			}
			return;
		}
		SoundManager.Instance.StopSound();
		SoundManager.Instance.PlaySound("Button");
		Time.timeScale = 1f;
		// With 10 levels, Next on level 10 goes back to Main and level 9 moves to 10.
		if (Common.cur_lv >= Common.game_text.Length)
		{
			SceneManager.LoadScene("Main");
		}
		else
		{
			Common.cur_lv++;
			SceneManager.LoadScene("Game");
		}
	}

	public void JumpLv()
	{
		SoundManager.Instance.StopSound();
		SoundManager.Instance.PlaySound("Button");
		Time.timeScale = 1f;
		// As with Next, there is no level to skip to after the last one: back to Main.
		if (Common.cur_lv >= Common.game_text.Length)
		{
			SceneManager.LoadScene("Main");
			return;
		}
		Common.cur_lv++;
		SceneManager.LoadScene("Game");
	}

	public void GameOver(bool _is_win)
	{
		this.is_win = _is_win;
		this.Panel_GameOver.SetActive(true);
		this.Panel_GameOver.transform.GetComponent<Animator>().Play("scale");
		if (this.is_win)
		{
			this.Panel_GameOver.transform.GetComponent<Image>().sprite = this.Spr_Win;
		}
		else
		{
			this.Panel_GameOver.transform.GetComponent<Image>().sprite = this.Spr_Lose;
			// A loss hides Next.
			this.Btn_Next_GO.SetActive(false);
		}
		// The last level never offers a Next button, win or lose.
		if (Common.cur_lv == Common.game_text.Length)
		{
			this.Btn_Next_GO.SetActive(false);
		}
	}
}

public enum AndroidToolEnum
{
	None,
	VideoClick,
	Qudao,
	Plan,
	Level
}

public enum GAME_MODE
{
	GAME_NORMAL,
	GAME_LV,
	GAME_FREE
}
