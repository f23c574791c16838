/*
 * Keeps a car-customisation menu's state in PlayerPrefs, so each scene reload and each screen
 * reads what the others last wrote. The car picker saves the chosen index under ChoseCarInt, and
 * the colour-slider components read it every frame to decide which material to tint. Car prices
 * and the shared cash balance live under per-prefab keys and MaxScore. Settings, race type and
 * slider positions are written on user action and read back in Start. An ad component survives
 * scene loads and shows an ad on click or on the Escape key.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
#region AnimationColorSlider
/// <summary>
/// Tints two colour properties on one of three materials, picked by the saved car index minus 14.
/// </summary>
public class AnimationColorSlider : MonoBehaviour {
    public UISliderColors firstSlider;
    public UISlider firstSliderValue;
    public UISliderColors secondSlider;
    public UISlider secondSliderValue;
    public Color firstColor;
    public Color secondColor;
    public Material[] carMat;
    public int chosenCar;
    public int resetChosenCar;
    private float red;
    private float green;
    private float blue;
    private void Start() {
        this.firstSliderValue.value = PlayerPrefs.GetFloat("FSliderColor");
        this.secondSliderValue.value = PlayerPrefs.GetFloat("SSliderColor");
        this.SetColor();
    }
    public void Update() {
        this.chosenCar = PlayerPrefs.GetInt("ChoseCarInt");
        // Car indices 14, 15 and 16 map to carMat slots 0, 1 and 2; car 15 gives 1, and any other
        // car gives a value outside 0..2, so no material is touched.
        this.resetChosenCar = this.chosenCar - 14;
        this.firstColor = this.firstSlider.c;
        this.secondColor = this.secondSlider.c;
        if (this.resetChosenCar > -1 && this.resetChosenCar < 3) {
            this.carMat[this.resetChosenCar].SetColor("_TexColor", this.firstColor);
        }
        if (this.resetChosenCar > -1 && this.resetChosenCar < 3) {
            this.carMat[this.resetChosenCar].SetColor("_GlowColor", this.secondColor);
        }
    }
    /// <summary>
    /// Stores both slider positions, not the colours, so Start can restore the sliders and
    /// recompute the colours from them.
    /// </summary>
    public void SetColor() {
        this.firstColor = this.firstSlider.c;
        this.secondColor = this.secondSlider.c;
        PlayerPrefs.SetFloat("FSliderColor", this.firstSliderValue.value);
        PlayerPrefs.SetFloat("SSliderColor", this.secondSliderValue.value);
        PlayerPrefs.Save();
        if (this.resetChosenCar > -1 && this.resetChosenCar < 3) {
            this.carMat[this.resetChosenCar].SetColor("_TexColor", this.firstColor);
        }
        if (this.resetChosenCar > -1 && this.resetChosenCar < 3) {
            this.carMat[this.resetChosenCar].SetColor("_GlowColor", this.secondColor);
        }
    }
}
#endregion
#region CarColorSlider
/// <summary>
/// Applies the body colour to the material at the saved car index each frame; the slider position
/// is stored under CarColor.
/// </summary>
public class CarColorSlider : MonoBehaviour {
    public UISliderColors slider;
    public UISlider sliderValue;
    public Color color;
    public Material[] carMat;
    private int chosenCar;
    private float red;
    private float green;
    private float blue;
    private void Start() {
        this.sliderValue.value = PlayerPrefs.GetFloat("CarColor");
        this.SetColor();
    }
    public void Update() {
        // Reading the index every frame follows a car change made by SelectCar without any direct
        // link between the two.
        this.chosenCar = PlayerPrefs.GetInt("ChoseCarInt");
        this.color = this.slider.c;
        this.carMat[this.chosenCar].SetColor("_Color", this.color);
    }
    public void SetColor() {
        this.color = this.slider.c;
        PlayerPrefs.SetFloat("CarColor", this.sliderValue.value);
        PlayerPrefs.Save();
        this.carMat[this.chosenCar].SetColor("_Color", this.color);
    }
}
#endregion

#region RimColorSlider
/// <summary>
/// Same flow as CarColorSlider, but with its own carMat array and the RimColor key, so rims and
/// body are tinted independently.
/// </summary>
public class RimColorSlider : MonoBehaviour {
    public UISliderColors slider;
    public UISlider sliderValue;
    public Color color;
    public Material[] carMat;
    private int chosenCar;
    private float red;
    private float green;
    private float blue;
    private void Start() {
        this.sliderValue.value = PlayerPrefs.GetFloat("RimColor");
        this.SetColor();
    }
    public void Update() {
        this.chosenCar = PlayerPrefs.GetInt("ChoseCarInt");
        this.color = this.slider.c;
        this.carMat[this.chosenCar].SetColor("_Color", this.color);
    }
    public void SetColor() {
        this.color = this.slider.c;
        PlayerPrefs.SetFloat("RimColor", this.sliderValue.value);
        PlayerPrefs.Save();
        this.carMat[this.chosenCar].SetColor("_Color", this.color);
    }
}
#endregion

#region SelectCar
/// <summary>
/// Cycles through car prefabs, and treats a stored price of 0 as unlocked and any other price as
/// locked behind that much cash.
/// </summary>
public class SelectCar : MonoBehaviour {
    public UILabel carName;
    public GameObject cover;
    public GameObject activeCar;
    public GameObject lockTexture;
    public UILabel lockText;
    public GameObject buy;
    public UILabel cashLabel;
    public int counter;
    private float maxScore;
    private float oldMaxScore;
    private bool allPricesZero;
    public GameObject[] carList = new GameObject[4];
    public float[] scoreList = new float[0];
    public float artisMik = 500f;
    private bool girilsinmi = true;
    public void ExitGame() {
        Application.Quit();
    }
    public void PlayGame() {
        // Set by FixedUpdate, so a locked car cannot start the next scene.
        if (this.girilsinmi == true) {
            Application.LoadLevel("Car Modify");
            return;
        }
    }
    private void Start() {
        // Ileri steps one on before spawning, so it starts one below the saved car.
        this.counter = PlayerPrefs.GetInt("ChoseCarInt") - 1;
        // A saved 0 gives -1, which Ileri's wrap check leaves alone and raises to 0.
        this.Ileri();
        // Load must come before Control, which inspects the loaded prices.
        this.Load();
        this.Control();
    }
    private void FixedUpdate() {
        // Instantiated objects get "(Clone)" (7 characters) appended, so this drops 3 leading and
        // 7 trailing characters; a 17-character name leaves 7 characters from index 3.
        this.carName.text = this.activeCar.name.Substring(3, this.activeCar.name.Length - 10);
        this.maxScore = PlayerPrefs.GetFloat("MaxScore");
        // Cash is rounded up and shown with thousands separators.
        this.cashLabel.text = "My Cash: " + Mathf.CeilToInt(this.maxScore).ToString("n0");
        if (this.scoreList[this.counter] != 0) {
            this.lockTexture.SetActive(true);
            this.lockText.text = "Cash: " + this.scoreList[this.counter].ToString("n0");
            this.girilsinmi = false;
            this.buy.SetActive(true);
        } else {
            this.buy.SetActive(false);
            this.lockTexture.SetActive(false);
            this.lockText.text = String.Empty;
            this.girilsinmi = true;
        }
    }
    /// <summary>
    /// Prices are keyed by prefab name, so renaming a prefab leaves its price behind under the old
    /// key.
    /// </summary>
    public void Save() {
        for (int i = 0; i < this.scoreList.Length; i++) {
            PlayerPrefs.SetFloat(this.carList[i].name, this.scoreList[i]);
            PlayerPrefs.Save();
        }
    }
    public void Load() {
        // A missing key reads back as 0, that is, as unlocked.
        for (int i = 0; i < this.scoreList.Length; i++) {
            this.scoreList[i] = PlayerPrefs.GetFloat(this.carList[i].name);
        }
    }
    public void Control() {
        for (int i = 0; i < this.scoreList.Length; i++) {
            // The loop stops at the first non-zero price, so allPricesZero stays true only if every
            // price is 0. With an empty list it keeps its default of false.
            this.allPricesZero = this.scoreList[i] == 0;
            if (this.allPricesZero == false) {
                i = this.scoreList.Length;
            }
        }
        // With artisMik 500 and four cars this sets prices 0, 500, 1000 and 1500. They are kept in
        // memory only, until UnLockCar calls Save.
        if (this.allPricesZero == true) {
            for (int i = 0; i < this.scoreList.Length; i++) {
                this.scoreList[i] = i * this.artisMik;
            }
        }
    }
    /// <summary>
    /// Example: price 500 and cash 1200 leave cash 700 and the car at price 0. With too little cash
    /// nothing changes.
    /// </summary>
    public void UnLockCar() {
        this.maxScore = PlayerPrefs.GetFloat("MaxScore");
        if (this.scoreList[this.counter] <= this.maxScore) {
            PlayerPrefs.SetFloat("MaxScore", this.maxScore - this.scoreList[this.counter]);
            this.scoreList[this.counter] = 0f;
            this.Save();
        }
    }
    public void Geri() {
        // Wraps from the first car to the last: counter 0 becomes Length, then Length - 1.
        if (this.counter <= 0) {
            this.counter = this.carList.Length;
        }
        this.counter--;
        UnityEngine.Object.Destroy(this.activeCar);
        this.activeCar = UnityEngine.Object.Instantiate(this.carList[this.counter], this.transform.position, Quaternion.identity) as GameObject;
        PlayerPrefs.SetInt("ChoseCarInt", this.counter);
        PlayerPrefs.Save();
    }
    public void Ileri() {
        // Wraps from the last car to the first: Length - 1 becomes -1, then 0.
        if (this.counter >= this.carList.Length - 1) {
            this.counter = -1;
        }
        this.counter++;
        // The previous instance is destroyed before spawning, so only one preview car exists at a
        // time.
        UnityEngine.Object.Destroy(this.activeCar);
        this.activeCar = UnityEngine.Object.Instantiate(this.carList[this.counter], this.transform.position, Quaternion.identity) as GameObject;
        PlayerPrefs.SetInt("ChoseCarInt", this.counter);
        PlayerPrefs.Save();
    }
}
#endregion

#region SetSettings
/// <summary>
/// Edits control, assist, gear, volume and quality settings. SwitchValue's flag decides whether
/// saving reloads the scene or shows the quality warning.
/// </summary>
public class SetSettings : MonoBehaviour {
    public UIPanel _uiroot;
    public UISlider volume;
    public UIToggle smartCar;
    public UIToggle gear;
    public UIPopupList control;
    public UIPopupList quality;
    public UILabel qualityName;
    public UIPanel warningPanel;
    private int _control;
    private float _volume;
    private bool _smartCar;
    private bool _gear;
    private string controlName;
    private bool onValueC;
    private void Start() {
        string[] names = QualitySettings.names;
        for (int i = 0; i < names.Length; i++) {
            this.quality.AddItem(names[i]);
        }
        this.LoadSetting();
    }
    /// <summary>
    /// Marks a pending quality change. It tells LoadSetting not to overwrite the popup and tells
    /// SaveSetting to store Quality.
    /// </summary>
    public void SwitchValue() {
        this.onValueC = true;
    }
    public void SetVolume() {
        PlayerPrefs.SetFloat("Volume", this.volume.value);
        PlayerPrefs.Save();
    }
    public void LoadSetting() {
        this.controlName = PlayerPrefs.GetString("control");
        // The smartCar and F1 keys must hold text that Boolean.Parse accepts, such as "True" or
        // "False" as written by SaveSetting; otherwise Parse throws FormatException.
        this._smartCar = Boolean.Parse(PlayerPrefs.GetString("smartCar"));
        this._gear = Boolean.Parse(PlayerPrefs.GetString("F1"));
        this.gear.value = this._gear;
        this.smartCar.value = this._smartCar;
        this.control.value = this.controlName;
        if (this.onValueC == false) {
            this.quality.value = PlayerPrefs.GetString("Quality");
        }
        // With no stored quality, the popup shows the name of the level currently in use.
        if (this.onValueC == false && this.quality.value == String.Empty) {
            this.quality.value = QualitySettings.names[QualitySettings.GetQualityLevel()];
        }
        // The flag lasts for one load only.
        this.onValueC = false;
    }
    public void SaveSetting() {
        // Labels outside these three leave _control at its previous value, which starts at 0.
        // "Sensor" stores 1.
        switch (this.control.value) {
            case "Buton":
                this._control = 0;
                break;
            case "Sensor":
                this._control = 1;
                break;
            case "Direksiyon":
                this._control = 2;
                break;
        }
        PlayerPrefs.SetString("smartCar", this.smartCar.value.ToString());
        PlayerPrefs.SetString("F1", this.gear.value.ToString());
        PlayerPrefs.SetInt("_control", this._control);
        PlayerPrefs.SetString("control", this.control.value);
        PlayerPrefs.SetString("isChange", "True");
        PlayerPrefs.SetFloat("Volume", this.volume.value);
        // A quality change skips the scene reload, so the warning panel stays visible until
        // HideWarning.
        if (this.onValueC) {
            PlayerPrefs.SetString("Quality", this.quality.value);
            this.ShowWarning();
        }
        PlayerPrefs.Save();
        if (this.onValueC == false) {
            // Reloading the current scene makes every component re-read the prefs just saved.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
    public void Show() {
        this._uiroot.alpha = 1f;
    }
    public void Hide() {
        this._uiroot.alpha = 0f;
    }
    public void ShowWarning() {
        this.Hide();
        this.warningPanel.alpha = 1f;
    }
    public void HideWarning() {
        this.Show();
        this.warningPanel.alpha = 0f;
        this.onValueC = false;
        this.LoadSetting();
    }
    public void SaveQuality() {
        // The quality level is found by the label's position in the popup, which Start filled in
        // the same order as QualitySettings.names; false skips expensive changes.
        QualitySettings.SetQualityLevel(this.quality.items.IndexOf(this.quality.value), false);
    }
    public void QuitGame() {
        Application.LoadLevel(Application.loadedLevel);
    }
}
#endregion
#region TypeSwitch
/// <summary>
/// Records which race mode was picked as three "True"/"False" string flags, exactly one of them
/// "True".
/// </summary>
public class TypeSwitch : MonoBehaviour {
    public enum raceType {
        Drift,
        Drag,
        Race
    }
    public TypeSwitch.raceType myRaceType;
    /// <summary>
    /// Compares the enum's name text; each branch rewrites all three flags, so no earlier choice
    /// stays set.
    /// </summary>
    private void OnClick() {
        if (myRaceType.ToString() == "Drift") {
            this.isDrift();
        } else if (myRaceType.ToString() == "Drag") {
            this.isDrag();
        } else if (myRaceType.ToString() == "Race") {
            this.isRace();
        }
    }
    public void isDrag() {
        PlayerPrefs.SetString("isDrag", "True");
        PlayerPrefs.SetString("isRace", "False");
        PlayerPrefs.SetString("isDrift", "False");
        PlayerPrefs.Save();
    }
    public void isDrift() {
        PlayerPrefs.SetString("isDrag", "False");
        PlayerPrefs.SetString("isRace", "False");
        PlayerPrefs.SetString("isDrift", "True");
        PlayerPrefs.Save();
    }
    public void isRace() {
        PlayerPrefs.SetString("isDrag", "False");
        PlayerPrefs.SetString("isRace", "True");
        PlayerPrefs.SetString("isDrift", "False");
        PlayerPrefs.Save();
    }
}
#endregion
#region UnityADLoader
public class UnityADLoader : MonoBehaviour {
    /// <summary>
    /// Ads are initialised only where the platform supports them. The object is kept across scene
    /// loads either way, so it is not destroyed when a scene reloads.
    /// </summary>
    void Awake () {
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		} else {
			Debug.Log ("Platform not supported");
		}
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
	    StartApp.StartAppWrapper.loadAd();
	}

	private void ShowAD () {
        ShowOptions options = new ShowOptions();

        options.pause = true;
        // The result is only logged; no reward or flow depends on it.
        options.resultCallback = delegate (ShowResult result) {
            Debug.Log(result.ToString());
        };

        // A null placement uses the default one; pause = true pauses the game while the ad shows.
        Advertisement.Show(null, options);
	}

	void OnClick () {
		this.ShowAD();
	}

	private void Update () {
		// GetKeyUp fires once per release, so holding Escape shows one ad.
		if (Input.GetKeyUp (KeyCode.Escape) == true) {
			this.ShowAD();
		}
	}
}
#endregion
