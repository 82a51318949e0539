/*
 * Each shop carousel car slides horizontally toward a slot set by its id relative to the current
 * car, and grows to 2.08 times its size while current. UI cars ease their anchored position and
 * scale; world cars ease their position and spin their wheels at the measured speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCarScript : MonoBehaviour
{
	public int myId;

	private float multiplier = 470;

	private float offset;
	private Vector3 lastPos;

	public static int nowSelected;
	public int selected;
	private int selectedLast;

	public Sprite myUnlockedSprite;

	private Vector3 defSize = new Vector3(1, 1, 1);
	private float bigSizeMultiplier = 2.08f;

	private WheelSpinScript[] myWheels;

	void Start () {
		myWheels = GetComponentsInChildren<WheelSpinScript>(true);

		UpdateStats();
	}
	
	void Update () {
		// Slots are 470 units apart: car 3, while car 1 is current, targets x = 940.
		float pos = (myId - ShopManagerScript.instance.nowCar) * multiplier + offset;

        RectTransform rt = GetComponent<RectTransform>();
        if (rt)
        {
            Vector2 target = rt.anchoredPosition;
            target.x = Mathf.Lerp(target.x, pos, Time.deltaTime * 8f);
            rt.anchoredPosition = target;

			float size = 1;

			if(ShopManagerScript.instance.nowCar == myId)
				size = bigSizeMultiplier;

			// Lerping as Vector2 drops z to 0, so z is set back to 1 below.
			rt.localScale = Vector2.Lerp(rt.localScale, defSize * size, 8 * Time.deltaTime);

			Vector3 scale = rt.localScale;
			scale.z = 1;
			rt.localScale = scale;
        } else {
            Vector3 target = transform.position;
			target.x = Mathf.Lerp(target.x, pos, Time.deltaTime * 8f);
			transform.position = target;

			float distance = lastPos.x - target.x;
			// Wheel speed is the x distance moved since the last frame divided by the frame time.
			float spd = distance / Time.deltaTime;

			foreach(WheelSpinScript w in myWheels){
				w.mySpeed = spd;
			}

			lastPos = target;
        }

        if(selected != selectedLast){
            nowSelected = selected;
            selectedLast = selected;
        }
	}

	public void UpdateStats(){
		// Car 0 is never checked, so it keeps its default look. For other cars the first child is
		// shown only while locked.
		if(myId > 0){
			bool unlocked = PlayerPrefs.GetInt("ShopCarUnlocked" + myId) == 1;

			transform.GetChild(0).gameObject.SetActive(!unlocked);

			if(unlocked){
				GetComponent<Image>().sprite = myUnlockedSprite;
			}
		}
	}
}
