using UnityEngine;

/// <summary>
/// The race camera: a Camera on a "MainCamera" object kept across scene loads (made by DoInit).
/// Following puts it behind and above mFollowPlayer, looking at it, every LateUpdate; the start
/// animation camera looks at the host from in front, the finish one from its side. Shaking holds
/// its time and range, counted down while not stopped (pause stops it).
/// </summary>
public class CameraMgr
{
    private static CameraMgr mInstance;
    public static CameraMgr instance { get { if (mInstance == null) mInstance = new CameraMgr(); return mInstance; } }

    public const string MAIN_CAMERA_NAME = "MainCamera";
    private const float FOLLOW_DISTANCE = 8f;
    private const float FOLLOW_HEIGHT = 3f;
    private const float ANIMA_DISTANCE = 6f;
    private const float ANIMA_HEIGHT = 1.5f;
    private const float SCREEN_TARGET_DEPTH = 2f;

    public enum ECameraMode
    {
        None,
        Follow,
        StartAnima,
        FinishAnima,
    }

    public Camera mMainCamera;
    public NPC mFollowPlayer;

    private ECameraMode mMode = ECameraMode.None;

    private float mShakeTime;
    private float mShakeRange;
    private bool mStopShake;

    /// <summary>
    /// Calls CameraMgr's LateUpdate from the camera object.
    /// </summary>
    public class CameraDriver : MonoBehaviour
    {
        void LateUpdate()
        {
            CameraMgr.instance.LateUpdate(Time.deltaTime);
        }
    }

    public void DoInit()
    {
        if (mMainCamera == null)
        {
            GameObject cameraGO = new GameObject(MAIN_CAMERA_NAME);
            cameraGO.tag = MAIN_CAMERA_NAME;
            mMainCamera = cameraGO.AddComponent<Camera>();
            cameraGO.AddComponent<CameraDriver>();
            Object.DontDestroyOnLoad(cameraGO);
        }
        UpdateCamera();
    }

    public void DoDestroyRace()
    {
        mFollowPlayer = null;
        mMode = ECameraMode.None;
        mShakeTime = 0;
        mShakeRange = 0;
    }

    public void SetFollow(NPC player)
    {
        mFollowPlayer = player;
        mMode = ECameraMode.Follow;
        UpdateCamera();
    }

    /// <summary>
    /// Before the race: the camera sits behind the host at once, with no shake.
    /// </summary>
    public void SetParamByBeforeRace()
    {
        mShakeTime = 0;
        mShakeRange = 0;
        mStopShake = false;
        UpdateCamera();
    }

    public void SwitchStartAnimaCamera()
    {
        mMode = ECameraMode.StartAnima;
        UpdateCamera();
    }

    public void SwitchFinishAnimaCamera()
    {
        mMode = ECameraMode.FinishAnima;
        UpdateCamera();
    }

    /// <summary>
    /// Shows target on screen: it rides in front of the camera at offset.
    /// </summary>
    public void SetTargetOnScreenCamera(Transform target, Vector3 offset)
    {
        if (mMainCamera == null)
        {
            return;
        }
        target.SetParent(mMainCamera.transform, false);
        target.localPosition = Vector3.forward * SCREEN_TARGET_DEPTH + offset;
        target.localRotation = Quaternion.identity;
    }

    public void ShakeCamera(float time, float range)
    {
        if (mStopShake)
        {
            return;
        }
        mShakeTime = time;
        mShakeRange = range;
    }

    public void SetStopShake(bool stop)
    {
        mStopShake = stop;
    }

    public void LateUpdate(float deltaTime)
    {
        if (!mStopShake && mShakeTime > 0)
        {
            mShakeTime -= deltaTime;
            if (mShakeTime <= 0)
            {
                mShakeTime = 0;
                mShakeRange = 0;
            }
        }
        UpdateCamera();
    }

    private void UpdateCamera()
    {
        if (mMainCamera == null || mFollowPlayer == null)
        {
            return;
        }

        Transform target = mFollowPlayer.mBodyTransform;
        if (target == null && mFollowPlayer.mMainGO != null)
        {
            target = mFollowPlayer.mMainGO.transform;
        }
        if (target == null)
        {
            return;
        }

        Vector3 targetPos = target.position;
        Vector3 cameraPos;
        switch (mMode)
        {
            case ECameraMode.Follow:
                cameraPos = targetPos - target.forward * FOLLOW_DISTANCE + Vector3.up * FOLLOW_HEIGHT;
                break;
            case ECameraMode.StartAnima:
                cameraPos = targetPos + target.forward * ANIMA_DISTANCE + Vector3.up * ANIMA_HEIGHT;
                break;
            case ECameraMode.FinishAnima:
                cameraPos = targetPos + target.right * ANIMA_DISTANCE + Vector3.up * ANIMA_HEIGHT;
                break;
            default:
                return;
        }

        Transform cameraTrans = mMainCamera.transform;
        cameraTrans.position = cameraPos;
        if (targetPos != cameraPos)
        {
            cameraTrans.rotation = Quaternion.LookRotation(targetPos - cameraPos);
        }
    }
}
