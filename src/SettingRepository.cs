/*
 * Keeps general settings in an XML file under the application data folder, with one child element
 * per GeneralSetting name under a General root. Load and Awake create the folder and a default
 * file if they are missing, while Save edits an element in the existing file and writes it back.
 */
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UnityEngine;

public class SettingRepository : MonoBehaviour
{
    /// <summary>
    /// 設定情報を保存するパス
    /// </summary>
    const string SavePath = @"/../YOUR_RESOURCES/Settings/GeneralSetting.xml";

    /// <summary>
    /// プレイヤー様式
    /// </summary>
    const string Player = "General";

    /// <summary>
    /// 設定情報。 項目
    /// </summary>
    public enum GeneralSetting
    {
        /// <summary>
        /// None has no element in the generated file, so Load or Save with it finds no element to
        /// read or set.
        /// </summary>
        None,

        GazeTraceEnable,
        GazeTraceTime,
        GazeTraceWidth,
        GazeTraceColor,
        GazeView,
        GazeViewImageNumber,


    }

    /// <summary>
    /// 設定ファイルの生成
    /// </summary>
    /// <param name="full_path"></param>
    public static void Generation(string full_path)
    {
        // Default values are GazeTraceEnable 0, GazeTraceTime 3, GazeTraceWidth 5, GazeTraceColor
        // 1, GazeView false and GazeViewImageNumber 0, all stored as element text.
        XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "true"), new XElement(Player, new XElement(SettingRepository.GeneralSetting.GazeTraceEnable.ToString(), 0), new XElement(SettingRepository.GeneralSetting.GazeTraceTime.ToString(), 3), new XElement(SettingRepository.GeneralSetting.GazeTraceWidth.ToString(), 5), new XElement(SettingRepository.GeneralSetting.GazeTraceColor.ToString(), 1), new XElement(SettingRepository.GeneralSetting.GazeView.ToString(), false), new XElement(SettingRepository.GeneralSetting.GazeViewImageNumber.ToString(), 0)));
        doc.Save(full_path);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="setting"></param>
    /// <param name="to_value"></param>
    public static void Save(SettingRepository.GeneralSetting setting, string to_value)
    {
        // 保存パスを作成
        string full_path = Application.dataPath + SavePath;

        // ファイルを読み込む
        XElement xElement = XElement.Load(full_path);

        // 設定項目を取得し値を設定する
        xElement.Element(setting.ToString()).Value = to_value;

        // 保存する
        xElement.Save(full_path);
    }


    /// <summary>
    /// 読み込み
    /// </summary>
    /// <returns></returns>
    public static string Load(SettingRepository.GeneralSetting setting)
    {
        // 保存パスを作成
        string full_path = Application.dataPath + SavePath;

        // 確認
        Check_ExitFile(full_path);

        XElement xElement = XElement.Load(full_path);

        // Returns the raw element text, so callers parse numbers or booleans themselves; for
        // example, GazeView comes back as "false".
        return xElement.Element(setting.ToString()).Value;
    }

    /// <summary>
    /// ファイル情報
    /// </summary>
    /// <param name="path"></param>
    private static void Check_ExitFile(string path)
    {
        if (!System.IO.Directory.Exists(path))
        {
            // Creates the parent folder of the settings file; CreateDirectory does nothing when
            // the folder already exists.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        }
        if (!System.IO.File.Exists(path))
        {
            Generation(path);
        }
    }

    private void Awake()
    {
        // 初回のみ　ファイルを生成する
        Check_ExitFile(Application.dataPath + SavePath);
    }
}
