/*
 * Draws the trail of the launched ball. On each launch it rebuilds the line and starts a coroutine
 * that records the ball's position every 0.1 seconds into a fixed 200-point buffer, drawing the
 * recorded part as it goes. Sampling ends when the buffer fills, when the ball slows after six
 * samples, or on onBallStop; OnStateReady hides the line.
 */
using UnityEngine;
using System.Collections;

public class PathLine : MonoBehaviour
{
    public Material lineMaterial;
    VectorLine pathLine;

    int pathIndex;
    Vector3[] pathPoints;
    bool isRun;

    Transform theBallTransform;

    bool isStop;

    public bool continuousUpdate = true;

    int maxPoints = 200;

    void Start()
    {
		pathPoints = new Vector3[maxPoints];
		pathLine = new VectorLine("Path", pathPoints, lineMaterial, 10.0f, LineType.Continuous);
    }

    void OnEnable()
    {
        GameControl.onBallStartMove += OnBallStartMove;
        GameControl.onBallStop += OnBallStopMove;

        GameControl.OnStateReady += OnStateReady;
    }

    void OnDisable()
    {
        GameControl.onBallStartMove -= OnBallStartMove;
        GameControl.onBallStop -= OnBallStopMove;

        GameControl.OnStateReady -= OnStateReady;
    }

    void OnDestroy()
    {
        GameControl.onBallStartMove -= OnBallStartMove;
        GameControl.onBallStop -= OnBallStopMove;

        GameControl.OnStateReady -= OnStateReady;
    }
    /// <summary>
    /// Stops when speed falls below 1 unit per second once more than five samples exist. At
    /// 0.1-second spacing, 200 points cover about 20 seconds of travel.
    /// </summary>
    IEnumerator SamplePoints(Transform thisTransform)
    {
        while (isRun)
        {
            pathPoints[pathIndex] = thisTransform.position;
            if (++pathIndex == maxPoints)
                isRun = false;
            if (pathIndex > 5)
            {
                if (theBallTransform.rigidbody.velocity.sqrMagnitude < 1.0f)
                {
                    isRun = false;
                }
            }
            yield return new WaitForSeconds(0.1f);
            if (continuousUpdate)
                DrawPath(false);
        }
    }
    void OnBallStartMove(GameObject obj)
    {
        theBallTransform = obj.transform;
        pathIndex = 0;
        isRun = true;
        isStop = false;

        // Fills every slot with the start position so that no slot keeps a point from the previous
        // shot.
        for(int i=0;i<maxPoints;i++)
		{
			pathPoints[i] = theBallTransform.position;
		}
		Vector.Active(pathLine, true);
		// The old line is destroyed and a new one is built over the same array for this shot.
		Vector.DestroyLine(ref pathLine);

		pathLine = new VectorLine("Path", pathPoints, lineMaterial, 10.0f, LineType.Continuous);

        StartCoroutine(SamplePoints(theBallTransform));
    
    }

    void OnBallStopMove(GameObject obj)
    {
        isRun = false;
        isStop = true;
    }

    void OnStateReady()
    {
        if (pathLine != null)
        {
            Vector.Active(pathLine, false);
        }
    }
    void Update()
    {
    }

    /// <summary>
    /// Needs at least two recorded points, and maxDrawIndex limits drawing to the slots sampled so
    /// far.
    /// </summary>
    void DrawPath(bool bStatic)
    {
        if (pathIndex < 2)
        {
            return;
        }
		pathLine.maxDrawIndex = pathIndex - 1;
		Vector.DrawLine3DAuto(pathLine);
		Vector.SetTextureScale(pathLine, 2.0f);
    }

}
