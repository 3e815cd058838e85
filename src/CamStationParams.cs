/*
 * Holds per-camera-point settings and picks which station or corner transform a camera should use
 * for a given path. When no path is given, it falls back to grass ground on the inside side.
 * GetNextStep walks the shared CameraObject.Instance.CameraPoints array, using CameraState values
 * as indices, to count how far the camera should advance.
 */
using UnityEngine;

public class CamStationParams : MonoBehaviour
{
    /// <summary>
    /// When true, GetNextStep stops at this point instead of skipping past it.
    /// </summary>
    public bool need = true;
    public bool jumpNextStation;
    public float timeLookCenter;
    public float fov = 2.5f;
    public float delayRotate;
    public float zoom = 3;
    public float startZoom = -1;
    public float timeZoom = 1;
    public Transform targetLook;
    public Transform[] corners;
    public Transform[] stations;
    public int distanceDetect = 80;

    // Metodo para Retornar la camara de estación que le corresponde a una camara
    public Transform GetStation(PathParams pathParam)
    {
        Transform result = transform;
        bool sideIn = true;
        PathParams.GroundType ground = PathParams.GroundType.Grass;

        if (pathParam != null)
        {
            sideIn = pathParam.sideIn;
            ground = pathParam.ground;
        }

        if (stations != null && stations.Length > 0)
        {

            // On grass, two stations are split between inside and outside by sideIn, and any other
            // count uses the first. Other ground uses the third station only when exactly three
            // exist; otherwise this transform is returned.
            if (ground == PathParams.GroundType.Grass)
            {
                if (stations.Length == 2)
                    result = stations[sideIn ? 0 : 1];
                else
                    result = stations[0];
            }
            else
            {
                if (stations.Length == 3)
                    result = stations[2];
            }
        }

        return result;
    }

    // Nuevo metodo para recuperar una esquina
    public Transform GetCorner(Transform objDefault, PathParams pathParam)
    {
        // Follows the same rules as GetStation, but falls back to objDefault instead of this
        // transform.
        Transform result = objDefault;
        bool sideIn = true;
        PathParams.GroundType ground = PathParams.GroundType.Grass;

        if (pathParam != null)
        {
            sideIn = pathParam.sideIn;
            ground = pathParam.ground;
        }

        if (corners != null && corners.Length > 0)
        {

            if (ground == PathParams.GroundType.Grass)
            {
                if (corners.Length == 2)
                    result = corners[sideIn ? 0 : 1];
                else
                    result = corners[0];
            }
            else
            {
                if (corners.Length == 3)
                    result = corners[2];
            }
        }

        return result;
    }

    // Metodo para retornar el numero de saltos o cuadros faltantes para las siguientes
    // camaras a tomar
    public int GetNextStep(CameraState state, PathParams pathParam)
    {
        int stepCount = 0;
        // posEnd wraps to the first point. The stopping point is counted too. From state index 2,
        // with point 3 skippable and point 4 needed, the result is 2. Points without
        // CamStationParams are passed over, and if nothing stops the walk, the result is the
        // number of points left.
        int nextI = ((int)state) + 1;

        if (state == CameraState.posEnd)
            nextI = 0;

        for (int i = nextI; i < CameraObject.Instance.CameraPoints.Length; i++)
        {
            stepCount++;
            CamStationParams camStationParams = CameraObject.Instance.CameraPoints[i].GetComponent<CamStationParams>();
            if (camStationParams != null)
            {
                if (camStationParams.need)
                    break;

                if (pathParam != null)
                    if (pathParam.states!= null && pathParam.states.Contains((CameraState)i))
                        break;
            }

        }
        return stepCount;

    }
}
