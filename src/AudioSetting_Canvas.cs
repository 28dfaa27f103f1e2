/*
 * Drives an audio settings panel. Start copies the inspector references into static fields and
 * builds one AudioSetting per volume panel. Each AudioSetting loads or creates a saved
 * AudioProfile, shows it on its slider, icon and text, and writes it to an AudioMixer parameter.
 * Slider and button handlers pass a panel index into that array. The static MixerChange steps the
 * first two channels through four mute combinations, recorded in num_static, which NumCheck
 * recomputes from the profiles. AudioProfile is the saved record of one mixer parameter's name,
 * volume and mute flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using BayatGames.SaveGameFree;

public class AudioSetting_Canvas : MonoBehaviour {
    [SerializeField]
    private GameObject backbutton;
    [SerializeField]
    private GameObject audiosettingbutton;
    [SerializeField]
    private GameObject base_panel;
    [SerializeField]
    private GameObject[] volume_panels;  //コンポーネントを得る為のゲームオブジェクト
    [SerializeField]
    private AudioMixer aud_mixer;
    [SerializeField]
    private Sprite[] vol_images;
    [SerializeField]
    private string[] mix_name;

    /// <summary>
    /// Set at the end of Start. ValueChange ignores calls until then, since audiosetting is null or
    /// only partly filled before that point.
    /// </summary>
    private bool complete = false;
    /// <summary>
    /// Being static lets MixerChange, which has no instance, and the nested AudioSetting reach the
    /// panels. A later Start in another instance replaces it.
    /// </summary>
    private static AudioSetting[] audiosetting; //AudioSettingクラスの変数の動的配列を宣言
    private static Sprite[] volumeimages;

    private static AudioMixer audiomixer;
    private static string[] mixName_static;
    /// <summary>
    /// Mute code for the first two channels: 0 means neither is muted, 1 only channel 0, 2 only
    /// channel 1, and 3 both.
    /// </summary>
    public static int num_static;
    // Use this for initialization
    void Start () {
        mixName_static = mix_name;
        volumeimages = vol_images;
        audiomixer = aud_mixer;

        int num = volume_panels.Length; //volume_panelsの長さ取得
        audiosetting = new AudioSetting[num]; //リストエンティティ作成 numはインスペクターで
        for (int i = 0; i < num; i++)
        {
            // mix_name needs at least as many entries as volume_panels, as index i is read from
            // both.
            audiosetting[i] = new AudioSetting(volume_panels[i],i,mix_name[i]);  //リストに追加
        }
        complete = true;

        StartCoroutine(NumCheck());
    }
    /// <summary>
    /// Waits for a frame end before reading the mute flags, then maps them to the num_static code.
    /// For example, channel 0 muted and channel 1 not gives 1. It needs at least two panels. A
    /// second wait comes before the mute images are checked.
    /// </summary>
    private IEnumerator NumCheck()
    {
        yield return new WaitForEndOfFrame();
        if (audiosetting[0].ap.mixer_mute)
        {
            if (audiosetting[1].ap.mixer_mute)
            {
                num_static = 3;

            }
            else
            {
                num_static = 1;
            }
        }
        else if(audiosetting[1].ap.mixer_mute)
        {
            num_static = 2;
        }
        else
        {
            num_static = 0;
        }
        yield return new WaitForEndOfFrame();
        BGM_SE_MuteManagement.MuteStateImageCheck();
    }
  
    /// <summary>
    /// Advances num_static one step in the cycle 0, 1, 2, 3, 0 and makes the mute state of the
    /// first two channels match the new code. In scene 0 it works on the live panels. Elsewhere it
    /// loads each profile from SaveGame, sets the mixer directly and saves the profile back.
    /// </summary>
    public static void MixerChange()
    {
        string saveProfileName = "AUDIO_PROFILE_";
        float volume = 0;
        if (num_static == 0)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                // Slider_Mute toggles, so each flag is first set to the opposite of the wanted
                // result. Channel 0 is set false and toggles to muted, and channel 1 is set true
                // and toggles to unmuted, giving code 1.
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(true);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap_1 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[0]);
                ap_1.flag_change(true);
                // volume is still 0 here, so the mixer gets Sqrt(0) * 80 - 80 = -80, the value
                // used for muted. The saved volume in the profile is kept for unmuting.
                float value = volume / 100;
                float value_std = Mathf.Sqrt(value) * 80 - 80;
                Debug.Log("set_value" + value.ToString());
                bool b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                if (b)
                {
                    Debug.Log("set_Float:" + b.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + b.ToString());
                    // SetFloat returns false when the mixer has no exposed parameter of that name.
                    // The call is retried once and the outcome is only logged.
                    b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                    Debug.Log("re_set_Float:" + b.ToString());
                }
                // The key is built from mixer_name, which the constructor took from the same
                // mix_name entry, so it matches the key just loaded.
                SaveGame.Save<AudioProfile>(saveProfileName + ap_1.mixer_name, ap_1);
                AudioProfile ap_2 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[1]);
                // Channel 1 is unmuted at its saved volume; for example, 25 gives Sqrt(0.25) * 80
                // - 80 = -40.
                float volume_2 = ap_2.mixer_volume;
                ap_2.flag_change(false);
                float value_2 = volume_2 / 100;
                float newValue_2 = Mathf.Sqrt(value_2) * 80 - 80;
                Debug.Log("set_value" + value_2.ToString());
                bool received = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                if (received)
                {
                    Debug.Log("set_Float:" + received.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + received.ToString());
                    received = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                    Debug.Log("re_set_Float:" + received.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_2.mixer_name, ap_2);
            }
            num_static = 1;
        }
        else if (num_static == 1)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(false);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap_1 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[0]);
                // Channel 0 is restored from its saved volume, while channel 1 below is sent -80
                // and flagged muted, giving code 2.
                volume = ap_1.mixer_volume;
                ap_1.flag_change(false);
                float value = volume / 100;
                float value_std = Mathf.Sqrt(value) * 80 - 80;
                Debug.Log("set_value" + value.ToString());
                bool received = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                if (received)
                {
                    Debug.Log("set_Float:" + received.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + received.ToString());
                    received = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                    Debug.Log("re_set_Float:" + received.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_1.mixer_name, ap_1);
                AudioProfile ap_2 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[1]);
                float vol = 0;
                ap_2.flag_change(true);
                float value_2 = vol / 100;
                float newValue_2 = Mathf.Sqrt(value_2) * 80 - 80;
                Debug.Log("set_value" + value_2.ToString());
                bool b = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                if (b)
                {
                    Debug.Log("set_Float:" + b.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + b.ToString());
                    b = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                    Debug.Log("re_set_Float:" + b.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_2.mixer_name, ap_2);
            }
            num_static = 2;
        }
        else if (num_static == 2)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(false);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();

            }
            else
            {
                AudioProfile ap_1 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[0]);
                // From code 2 both channels are flagged muted and set to -80, giving code 3.
                volume = 0;
                ap_1.flag_change(true);
                float value = volume / 100;
                float value_std = Mathf.Sqrt(value) * 80 - 80;
                Debug.Log("set_value" + value.ToString());
                bool b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                if (b)
                {
                    Debug.Log("set_Float:" + b.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + b.ToString());
                    b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                    Debug.Log("re_set_Float:" + b.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_1.mixer_name, ap_1);
                AudioProfile ap_2 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[1]);
                float vol = 0;
                ap_2.flag_change(true);
                float value_2 = vol / 100;
                float newValue_2 = Mathf.Sqrt(value_2) * 80 - 80;
                Debug.Log("set_value" + value_2.ToString());
                bool received = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                if (received)
                {
                    Debug.Log("set_Float:" + received.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + received.ToString());
                    received = audiomixer.SetFloat(ap_2.mixer_name, newValue_2);
                    Debug.Log("re_set_Float:" + received.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_2.mixer_name, ap_2);
            }
            num_static = 3;
        }
        else if (num_static == 3)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(true);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap_1 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[0]);
                // From code 3 both channels are unmuted at their saved volumes, giving code 0.
                volume = ap_1.mixer_volume;
                ap_1.flag_change(false);
                float value = volume / 100;
                float value_std = Mathf.Sqrt(value) * 80 - 80;
                Debug.Log("set_value" + value.ToString());
                bool b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                if (b)
                {
                    Debug.Log("set_Float:" + b.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + b.ToString());
                    b = audiomixer.SetFloat(ap_1.mixer_name, value_std);
                    Debug.Log("re_set_Float:" + b.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_1.mixer_name, ap_1);
                AudioProfile ap_2 = SaveGame.Load<AudioProfile>(saveProfileName + mixName_static[1]);
                float volume2 = ap_2.mixer_volume;
                ap_2.flag_change(false);
                float value2 = volume2 / 100;
                float value_std2 = Mathf.Sqrt(value2) * 80 - 80;
                Debug.Log("set_value" + value2.ToString());
                bool received = audiomixer.SetFloat(ap_2.mixer_name, value_std2);
                if (received)
                {
                    Debug.Log("set_Float:" + received.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + received.ToString());
                    received = audiomixer.SetFloat(ap_2.mixer_name, value_std2);
                    Debug.Log("re_set_Float:" + received.ToString());
                }
                SaveGame.Save<AudioProfile>(saveProfileName + ap_2.mixer_name, ap_2);
            }
            num_static = 0;
        }
        
        Debug.Log("num_static::" + num_static);
    }

    /// <summary>
    /// num must be below the panel count. This stores the slider's new value in that panel's
    /// profile and refreshes its icon, text and mixer value.
    /// </summary>
    public void ValueChange(int num)
    {
        if (complete)
        {
            Debug.Log("here");
            Debug.Log(audiosetting.Length);
            audiosetting[num].Slider_ValueChange();  //リストの各エンティティに値が変わったことを伝える。
        }
    }

    public void ValueDown_Button(int num)
    {
        // Moves the slider by 10; the Slider clamps any step past its own minimum or maximum.
        audiosetting[num].Slider_ValueChange_Button(false);

    }

    public void ValueUp_Button(int num)
    {
        audiosetting[num].Slider_ValueChange_Button(true);
    }

    public void MuteButton(int num)
    {
        audiosetting[num].Slider_Mute();
    }

    public void BackButton_Push()
    {
        base_panel.SetActive(false);
        backbutton.SetActive(false);
        audiosettingbutton.SetActive(true);
        // Closing the panel reruns NumCheck, so num_static follows mutes changed with the panel
        // buttons.
        StartCoroutine(NumCheck());
    }

    public void AudioSettingButton_Push()
    {
        base_panel.SetActive(true);
        backbutton.SetActive(true);
        audiosettingbutton.SetActive(false);
    }



    /// <summary>
    /// Ties one volume panel's slider, icon and value text to one saved AudioProfile and its mixer
    /// parameter, using the outer class's static sprites and mixer.
    /// </summary>
    private class AudioSetting : AudioSetting_Canvas
    {
        private const string audioprofile = "AUDIO_PROFILE_";

        private Slider slider
        {
            get;
            set;
        }

        private TextMeshProUGUI text_tmp
        {
            get;
            set;
        }

        private Image volume_image
        {
            get;
            set;
        }
        public AudioProfile ap
        {
            get;
            set;
        }

        public int my_number
        {
            get;
            private set;
        }

        private float min = -80;
        private float max = 20;
        private float center; // center of sliders

        /// <summary>
        /// Takes the first Slider, and the second TextMeshProUGUI and Image found among the panel
        /// and its children, so each panel needs at least two of each. A saved profile restores the
        /// slider value. With none, a new unmuted profile is saved from the slider's current value.
        /// A muted profile shows 0 on the slider but keeps its stored volume.
        /// </summary>
        public AudioSetting(GameObject object_, int number, string name_ap)
        {
            slider = object_.GetComponentInChildren<Slider>();

            text_tmp = object_.GetComponentsInChildren<TextMeshProUGUI>()[1];
            volume_image = object_.GetComponentsInChildren<Image>()[1];
            my_number = number;


            if ((SaveGame.Load<AudioProfile>(audioprofile + name_ap)) == null)
            {
                ap = new AudioProfile(name_ap, slider.value, false);
                SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            }
            else
            {
                ap = SaveGame.Load<AudioProfile>(audioprofile + name_ap);
                slider.value = ap.mixer_volume;
            }
            if (ap.mixer_mute)
            {
                slider.value = 0;
            }
            VolumeImage_Change(slider.value);
        }
        /// <summary>
        /// While muted, the profile volume is left alone, so the slider sitting at 0 does not erase
        /// the level to restore on unmute. Either way the profile is saved, and the display and
        /// mixer are refreshed.
        /// </summary>
        public void Slider_ValueChange()
        {
            Debug.Log("Slider_Change");
            if (!ap.mixer_mute)
            {
                ap.volume_change(slider.value); // APの値統一
            }

            SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            VolumeImage_Change(slider.value);
        }

        public void Slider_ValueChange_Button(bool up)
        {
            if (up)
            {
                slider.value += 10;

            }
            else
            {
                slider.value -= 10;
            }

        }

        /// <summary>
        /// Toggles mute: muting drops the slider to 0, and unmuting puts back the saved volume. The
        /// profile is then saved and the mixer updated.
        /// </summary>
        public void Slider_Mute()
        {
            Debug.Log("Mute_" + ap.mixer_mute);
            if (!ap.mixer_mute)
            { //mute
                ap.flag_change(true);
                slider.value = 0;
            }
            else
            {
                ap.flag_change(false);
                slider.value = ap.mixer_volume;
            }

            SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            VolumeImage_Change(slider.value);
        }

        /// <summary>
        /// Writes the value with no decimals and picks one of four sprites: above 66.6 uses index
        /// 3, above 33.3 index 2, from 0.8 index 1, and below that index 0. For example, 50 picks 2
        /// and 0.5 picks 0. Every call also pushes the slider value to the mixer.
        /// </summary>
        public void VolumeImage_Change(float value)
        {
            text_tmp.text = value.ToString("F0");
            if (value > 66.6f)
            {
                volume_image.sprite = volumeimages[3];
            }
            else if (value > 33.3f)
            {
                volume_image.sprite = volumeimages[2];
            }
            else if (value >= 0.8f)
            {
                volume_image.sprite = volumeimages[1];
            }
            else
            {
                volume_image.sprite = volumeimages[0];
            }

            MixerValue_Change();
        }

        public void MixerValue_Change()
        {

            // Maps a 0 to 100 slider onto mixer values on a square-root curve: 100 gives 0, 25
            // gives -40 and 0 gives -80. Low settings therefore keep more of the range than a
            // straight line would give them.
            float value = slider.value / 100;
            float newValue = Mathf.Sqrt(value) * 80 - 80;
            Debug.Log("set_value" + value.ToString());
            bool b = AudioSetting_Canvas.audiomixer.SetFloat(ap.mixer_name, newValue);
            if (b)
            {
                Debug.Log("set_Float:" + b.ToString());
            }
            else
            {
                Debug.Log("set_Float:" + b.ToString());
                b = AudioSetting_Canvas.audiomixer.SetFloat(ap.mixer_name, newValue);
                Debug.Log("re_set_Float:" + b.ToString());
            }
        }
    }

    /// <summary>
    /// Saved record of one mixer parameter: its name, the volume to use when not muted, and the
    /// mute flag. Setters are private, so changes go through volume_change and flag_change.
    /// </summary>
    private class AudioProfile
    {
        public string mixer_name
        {
            get;
            private set;
        }
        public float mixer_volume
        {
            get;
            private set;
        }
        public bool mixer_mute
        {
            get;
            private set;
        }
        /// <summary>
        /// Leaves the volume at 0 and mute false.
        /// </summary>
        public AudioProfile(string mixer_name)
        {
            this.mixer_name = mixer_name;
        }
        public AudioProfile(string mixer_name, float mixer_volume, bool mixer_mute)
        {
            this.mixer_name = mixer_name;
            this.mixer_volume = mixer_volume;
            this.mixer_mute = mixer_mute;
        }

        public void volume_change(float value)
        {
            mixer_volume = value;
        }

        public void flag_change(bool value)
        {
            mixer_mute = value;
        }

    }
}
