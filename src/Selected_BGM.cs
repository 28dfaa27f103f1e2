/*
 * Builds per-scene background music choices from built-in defaults plus audio files in a resources
 * folder, with one dropdown per scene saved through SaveGame. On the first Awake in the process it
 * converts each mp3 there to mono 16-bit 44.1 kHz wav and deletes the mp3. It then loads every wav
 * as a clip and builds the dropdowns. Later Awakes reuse the static lists and only rebuild the
 * dropdowns. A dropdown value of 0 means the scene's own clip from bgmDefaltClip. SetAudioClip is
 * the static lookup that returns a scene's clip.
 */
using BayatGames.SaveGameFree;
using NAudio.Wave;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Selected_BGM : MonoBehaviour
{
    //タイトルBGMを適応する名前の表を作成
    //タイトル以外のシーンメニューを作成
    //シーンメニューにタイトル画面によって選択されたBGMの名前を反映する
    //表内のデータをsceneBGMEntryに上書きし、audioclip_nameのインデックスを表の値に指定する
    //audioclip_nameのインデックスを変更して、SetAudioClip関数を指定し、BGMを流す


    const string bgm_name_data = "bgm_name_data";
    [SerializeField] string[] sceneBGMEntry;
    [SerializeField] AudioClip[] bgmDefaltClip;
    [SerializeField] GameObject bgmDropdownObj;
    [SerializeField] Transform bgmDropdownObj_Parent;
    [SerializeField] AudioSource defaltbgm_audiosource;

    const string BGM_PATH = "\\..\\YOUR_RESOURCES\\BGM\\";


    static List<string> bgmname_list;//ドロップダウン項目
    static List<AudioClip> bgm_clip_list;
    List<GameObject> bgmDropdownObj_List;
    static List<int> bgmDropdownValue_List;
    static List<AudioClip> bgmDefaltClip_List;

    /// <summary>
    /// Static, so the folder scan and conversion run once per process; the first Awake sets it to
    /// true.
    /// </summary>
    static bool OnlyAwakeLoadBGM;



    [SerializeField] AudioSource titlebgm_audiosource;
    [SerializeField] Image audio_image;
    [SerializeField] Sprite[] audio_sprite;



    private void Awake()
    {
        bgmDropdownObj_List = new List<GameObject>();

        //アトラクション中の場合
        if (!OnlyAwakeLoadBGM)
        {
            bgmname_list = new List<string>();
            bgm_clip_list = new List<AudioClip>();
            bgmDropdownValue_List = new List<int>();

            bgmDefaltClip_List = new List<AudioClip>(bgmDefaltClip);

            bgmname_list.Add("Defalt_BGM");
            // Entry 0 in both lists is the default, so any dropdown value v above 0 maps to
            // bgm_clip_list[v].
            bgm_clip_list.Add(defaltbgm_audiosource.clip);

            StartCoroutine(GetBGM());

            OnlyAwakeLoadBGM = true;
        }
        else
        {
            //OnlyAwakeLoadBGMはstaticなので、アトラクション中は１度きりの起動

            //タイトル画面の処理
            StartCoroutine(CreateBGMEntry());
        }
    }

    IEnumerator Convert_mp3_to_wav(string name)
    {
        var outFormat = new WaveFormat(44100, 16, 1);
        using (var mp3 = new Mp3FileReader(Application.dataPath + BGM_PATH + name + ".mp3"))
        using (var pcm = new WaveFormatConversionStream(outFormat, mp3))
        {
            WaveFileWriter.CreateWaveFile(Application.dataPath + BGM_PATH + name + ".wav", pcm);
        }
        yield return null;
    }

    IEnumerator GetBGM()
    {
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + BGM_PATH);

        List<FileInfo> mp3_fileinfo = new List<FileInfo>();
        mp3_fileinfo.AddRange(di.GetFiles("*.mp3"));

        foreach (var f in mp3_fileinfo)
        {
            yield return StartCoroutine(Convert_mp3_to_wav(Path.GetFileNameWithoutExtension(f.Name)));
        }

        // Each mp3 is removed after conversion, so the next run finds only wav files; the
        // read-only flag is cleared first because FileInfo.Delete fails on read-only files.
        foreach (var finfo in mp3_fileinfo)
        {
            if ((finfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                finfo.Attributes = FileAttributes.Normal;
            }
            finfo.Delete();
        }

        List<FileInfo> wav_fileinfo = new List<FileInfo>();
        wav_fileinfo.AddRange(di.GetFiles("*.wav"));
        wav_fileinfo.Sort((x, y) => x.Name.CompareTo(y.Name));        

        foreach (FileInfo f in wav_fileinfo)
        {
            string path = "File://" + f;
            WWW www = new WWW(path);
            yield return www;

            bgm_clip_list.Add(www.GetAudioClip(true, true));
            bgmname_list.Add(Path.GetFileNameWithoutExtension(path).Replace(",", ""));
        }

        StartCoroutine(CreateBGMEntry());
    }

    IEnumerator CreateBGMEntry()
    {
        // A scene name's index here is its slot in bgmDropdownValue_List and bgmDefaltClip_List,
        // so sceneBGMEntry and bgmDefaltClip must be in the same order.
        List<string> sceneEntry_list = sceneBGMEntry.ToList<string>();

        foreach (string name in sceneBGMEntry)
        {
            GameObject inst =
            Instantiate(bgmDropdownObj);
            inst.transform.SetParent(bgmDropdownObj_Parent, false);


            inst.GetComponentInChildren<TextMeshProUGUI>().text = " "+ name;

            TMP_Dropdown drp = inst.GetComponentInChildren<TMP_Dropdown>();

            drp.ClearOptions();
            drp.AddOptions(bgmname_list);

            yield return null;

            //保存されている状態を引き出す
            string select_bgm_name = SaveGame.Load<string>(bgm_name_data + name, "Defalt_BGM");
            // The saved choice is matched by name, not by index, so added or removed files keep
            // the right selection; an unknown name falls back to the default and is saved again.
            if (bgmname_list.Contains(select_bgm_name))
            {
                drp.value = bgmname_list.IndexOf(select_bgm_name);
            }
            else
            {
                //ドロップダウンに入っていない場合
                drp.value = 0;
                SaveGame.Save(bgm_name_data + name, "Defalt_BGM");
            }

            drp.onValueChanged.AddListener(a =>
            {
                //bgm名を保存
                SaveGame.Save(bgm_name_data + name, drp.captionText.text);

                Debug.Log(bgm_name_data + "-> " + drp.captionText.text + ":" + sceneEntry_list.IndexOf(name));
                StartCoroutine(TestBGM_Play(sceneEntry_list.IndexOf(name), drp.value));
            });

            bgmDropdownValue_List.Add(drp.value);

            yield return null;
        }
        yield return null;
        TestBGM_Stop();
    }


    /// <summary>
    /// Records the new choice for scene i, stops the music, then plays a preview. Example: picking
    /// option 3 for scene index 2 sets bgmDropdownValue_List[2] to 3 and plays bgm_clip_list[3];
    /// picking 0 plays scene 2's default through SetAudioClip.
    /// </summary>
    IEnumerator TestBGM_Play(int i, int drp_value)//dropdownで値を変更したとき
    {
        bgmDropdownValue_List[i] = drp_value;

        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
        }
        if (defaltbgm_audiosource.isPlaying)
        {
            defaltbgm_audiosource.Stop();
        }
        yield return null;

        //DropDownのValueが変更された時のルートは
        //Defaltなら左のパネルの番号で参照する
        if (drp_value == 0)
        {
            defaltbgm_audiosource.clip = SetAudioClip(i);
        }
        //モードが変更された場合
        else
        {
            defaltbgm_audiosource.clip = bgm_clip_list[drp_value];

        }
        defaltbgm_audiosource.Play();
    }

    /// <summary>
    /// Runs after the dropdowns are built: stops the preview and restarts the title source with the
    /// clip for slot 0, the first sceneBGMEntry.
    /// </summary>
    public void TestBGM_Stop()
    {
        defaltbgm_audiosource.Stop();//DefaltBGM(Canvasのついているオブジェクトで再生されているもの）は止めて、

        var title_clip = SetAudioClip(0);
        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
            titlebgm_audiosource.clip = title_clip;
            titlebgm_audiosource.Play();//再セットして再生
        }
    }

    /// <summary>
    /// Returns the default clip at scene_num when that scene's value is 0, and otherwise the loaded
    /// clip at that value; the index must already exist in bgmDropdownValue_List, which only
    /// CreateBGMEntry fills.
    /// </summary>
    public static AudioClip SetAudioClip(int scene_num)
    {
        Debug.Log("scene_num:" + scene_num);
        if (bgmDropdownValue_List[scene_num] == 0)//Defaltの場合はそのインデックス場所にあるDefaltBGMをセットする
        {
            return bgmDefaltClip_List[scene_num];
        }
        else
        {
            return bgm_clip_list[bgmDropdownValue_List[scene_num]];
        }
    }
}
