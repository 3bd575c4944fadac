/*
 * Draws a two-point aim line from the ball 20 units along the drag direction while the player
 * drags. Its texture scrolls each frame, and the line hides once the ball is launched.
 */
using UnityEngine;

public class PathTarget : MonoBehaviour
{
    public Material lineMaterial;
    VectorLine pathLine;

    Vector3[] pathPoints;

    bool mIsStart;

    void Start()
    {
        pathPoints = new Vector3[2];

        pathLine = new VectorLine("PathTarget", pathPoints, lineMaterial, 5.0f, LineType.Continuous);
    }

    void OnEnable()
    {
        GameControl.onBallStartMove += OnBallStartMove;
        GameControl.onBallDrag += OnBallDrag;
    }

    void OnDisable()
    {
        GameControl.onBallStartMove -= OnBallStartMove;
        GameControl.onBallDrag -= OnBallDrag;
    }

    void OnDestroy()
    {
        GameControl.onBallStartMove -= OnBallStartMove;
        GameControl.onBallDrag -= OnBallDrag;
    }

    void Update()
    {

        if (mIsStart)
        {
            Vector.DrawLine3DAuto(pathLine);
            // The texture offset is -Time.time * 2 mod 1, which stays in (-1, 0] and repeats twice
            // a second, so the pattern appears to flow.
            Vector.SetTextureScale(pathLine, 10.0f, -Time.time*2.0f % 1.0f);
        }
    }

    void OnBallStartMove(GameObject obj)
    {
        mIsStart = false;
        Vector.Active(pathLine, false);
    }

    void OnBallDrag(GameObject obj)
    {
        pathPoints[0] = obj.transform.position;
        // Updates the shared array in place, and the line picks up the new points when Update
        // draws it.
        pathPoints[1] = pathPoints[0] + GameControl.GetDragDir() * 20.0f;
        mIsStart = true;

        Vector.Active(pathLine, true);
    }
}
