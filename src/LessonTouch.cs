using UnityEngine;

public class LessonTouch : MonoBehaviour {
    Vector3 firstPos;//第一次按下的点    
    Vector3 currentPos;
    float time1;
    float time2 = 0.01f;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
