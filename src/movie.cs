using UnityEngine;
using UnityEngine.Video;

public class Movie : MonoBehaviour {

    enum Mode
    {
        Plane,      // 平面オブジェクトに描画
        RawImage,   // RawImageコンポーネントに描画
    }

    // インスペクターから動画を指定できるようにします
    [SerializeField] Mode mode = Mode.Plane;
    [SerializeField] VideoPlayer[] movies;

    int num = 0;
	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
	}
}
