/*
 * Zooms an orthographic camera toward a target while ScaleCamera is called each frame, then eases
 * it back after ReleaseCamera. ScaleCamera clears Release, shrinks orthographicSize by the
 * unscaled frame delta within 15–21, and nudges the position toward the target. While Release is
 * true, Update lerps the size back to 21 and the position to the origin.
 */
using Cinemachine;
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public void ScaleCamera(Vector3 targetPos)
    {
        Release = false;
        time = Time.unscaledDeltaTime;
        float size = Mathf.Clamp(this.transform.GetComponent<Camera>().orthographicSize - time, 15, 21);
        this.transform.GetComponent<Camera>().orthographicSize = size;
        var x = Mathf.Lerp(transform.position.x, targetPos.x, time * 0.1f);
        var y = Mathf.Lerp(transform.position.y, targetPos.y, time * 0.1f);
        transform.position = new Vector3(x, y, transform.position.z);
    }

    public void ReleaseCamera()
    {
        Release = true;
        time = 0;
    }

    private bool Release = true;
    private float time;

    private void Start()
    {

    }

    private void Update()
    {
        if (Release)
        {
            // A lerp factor of 5×deltaTime covers about a tenth of the remaining gap per frame at
            // 50 fps.
            var size = Mathf.Lerp(this.transform.GetComponent<Camera>().orthographicSize, 21, Time.deltaTime * 5f);
            this.transform.GetComponent<Camera>().orthographicSize = size;
            var x = Mathf.Lerp(transform.position.x, 0, Time.deltaTime * 5f);
            var y = Mathf.Lerp(transform.position.y, 0, Time.deltaTime * 5f);
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
