/*
 * Toggles audio mute through AudioSetting_Canvas from one button and keeps that button's sprite in
 * step with the resulting state. Start copies the serialized sound, button image and sprite array
 * into static fields, so the static MuteStateChange and MuteStateImageCheck work only after Start
 * has run. Both paths wait a few frames before reading AudioSetting_Canvas.num_static, which picks
 * the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BGM_SE_MuteManagement : MonoBehaviour
{
    //１回しか呼ばれない
    [SerializeField] AudioSource selectSE;
    [SerializeField] Button muteState_Button;
    [SerializeField] Sprite[] muteState_Sprite;

    static AudioSource staticSlectSE_AudioSource;
    static Image staticMuteState_Image;
    static Sprite[] staticmuteState_Sprite;


    IEnumerator Start()
    {
        muteState_Button.onClick.AddListener(()=> { StartCoroutine(MuteStateChange()); });
        staticSlectSE_AudioSource = selectSE;
        staticMuteState_Image = muteState_Button.GetComponent<Image>();
        staticmuteState_Sprite = muteState_Sprite;

        //MuteとAudioSettingの初期化順序の関係上、1フレーム待つ
        yield return new WaitForEndOfFrame();

        //Muteの初期化の後にListに入れるので、さらに1フレーム待つ
        yield return new WaitForSeconds(.1f);
        yield return new WaitForEndOfFrame();
        MuteStateImageCheck();
    }

    public static IEnumerator MuteStateChange()
    {
        staticSlectSE_AudioSource.Play();
        AudioSetting_Canvas.MixerChange();

        //List内の値を数値めるので、１フレーム待つ
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MuteStateImageCheck();
    }
    //●アニメーターにすると自由度が増すけど、メモリ食うのか？
    //●シーンタイプを参照してスプライトを指定するので、Mute_1だけspriteの管理番号の代入方法が特別
    static public void MuteStateImageCheck()
    {
        // num_static must be a valid index into the sprite array, or this line throws.
        staticMuteState_Image.sprite = staticmuteState_Sprite[AudioSetting_Canvas.num_static];
        Debug.Log("AudioSetting_Canvas.num_static::" + AudioSetting_Canvas.num_static);
    }


}
