/*
 * Renders the jockey model with an off-screen camera, makes its near-black pixels transparent, and
 * puts the result on an NGUI UITexture. The public GetPhoto stores the user's colors and starts a
 * coroutine. The coroutine waits for the end of the frame and then calls the private GetPhoto
 * chain, which applies the colors, applies the decals, resizes the camera's render texture,
 * renders and reads back the pixels. Instance creates the photo booth lazily from a prefab. The
 * other members therefore assume they are running on that singleton, because the render step goes
 * through instance.camera.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CaptureTextureJockey : MonoBehaviour
{
    #region Field

    /// <summary>
    /// Decal asset number used when clotheIndex is 1 or less. UpdateJockey uses it for the shirt
    /// decal and UpdateJockeyHand uses it for the hand decal.
    /// </summary>
    private const int DEFAULT_PATTERN = 0;

    /// <summary>
    /// Set only by the public GetPhoto. It is read later, inside the coroutine, by
    /// UpdateJockeyColor, so it must be assigned before a photo is taken.
    /// </summary>
    private UserStatusEntity userData;

    public Camera camera;

    [SerializeField]
    RenderTexture tex;

    [SerializeField]
    SkinnedMeshRenderer jockey;

    [SerializeField]
    private Transform Prefab;

    [SerializeField]
    Vector2 resolution;


    //---------------------------------------------------------------

    private static CaptureTextureJockey instance;

    #endregion

    #region Property

    /// <summary>
    /// Lazy singleton. The first access loads and instantiates the booth prefab. If the prefab
    /// cannot be loaded, it returns null and tries again on the next access.
    /// </summary>
    public static CaptureTextureJockey Instance {
        get {
            if (instance == null)
            {
                GameObject obj = ResourcesManager.Load ("Prefabs/Profile/ShirtPhotoBooth", true) as GameObject;

                if (obj != null)
                {
                    obj = Instantiate(obj) as GameObject;
                    obj.name = "PhotoBoothJockey";
                    // Size of Stage
                    obj.transform.position = new Vector3(100, 0, 0);
                    // If the prefab root has no CaptureTextureJockey, instance stays null and the
                    // next access instantiates another booth.
                    instance = obj.GetComponent<CaptureTextureJockey>();
                    // set color material map
                    RenderSettings.ambientLight = Color.white;
                }


            }

            return instance;
        }
        // The setter discards any assigned value, so the singleton can only be created through the
        // getter.
        set { }
    }

    #endregion

    #region Unity Component Default Method       
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Method

    /// <summary>
    /// Uses the serialized resolution field as the output size.
    /// </summary>
    Texture2D GetPhoto(int clothIndex , bool isShirt  , int coth)
    {
        return GetPhoto(clothIndex, resolution , isShirt , coth);
    }

    /// <summary>
    /// Returns at once. The texture is assigned only after the end of the current frame, and a new
    /// Texture2D is created for each call.
    /// </summary>
    public void GetPhoto(int clothIndex, UITexture targetTexture , bool isShirt , UserStatusEntity userEntity , int coth)
    {
        userData = userEntity;
        StartCoroutine(SetHorseImage(clothIndex, targetTexture , isShirt , coth));
    }

    /// <summary>
    /// Does not set userData, so it reuses the colors from the last public GetPhoto call.
    /// </summary>
    void GetPhoto(int clothIndex, UITexture targetTexture, Vector2 cusRes , bool isShirt , int coth)
    {
        StartCoroutine(SetHorseImage(clothIndex, targetTexture, cusRes , isShirt , coth));
    }
    /// <summary>
    /// 画像を正確にセットするために、一拍遅らせる処理
    /// </summary>
    IEnumerator SetHorseImage(int clothIndex, UITexture targetTexture , bool isShirt , int coth)
    {
        // 1フレームの終了を待機
        yield return new WaitForEndOfFrame();
        // 画像データの上書き
        targetTexture.mainTexture = GetPhoto(clothIndex , isShirt , coth);
    }
    /// <summary>
    /// 画像を正確にセットするために、一拍遅らせる処理
    /// </summary>
    IEnumerator SetHorseImage(int clothIndex, UITexture targetTexture, Vector2 cusRes , bool isShirt , int coth)
    {
        // 1フレームの終了を待機
        yield return new WaitForEndOfFrame();
        // 画像データの上書き
        targetTexture.mainTexture = GetPhoto(clothIndex,cusRes , isShirt , coth);
    }

    /// <summary>
    /// Rendering and taking a photo
    /// </summary>
    /// <param name="closePattern">Cloth index</param>
    /// <returns></returns>
    Texture2D GetPhoto(int closePattern, Vector2 cusRes , bool isShirt , int coth)
    {
        // Colors are applied before decals, and both are applied before rendering, so the photo
        // shows this call's settings.
        UpdateJockeyColor(userData);
        // When isShirt is true it calls UpdateJockey, and when false it calls UpdateJockeyHand.
        // Both pass closePattern twice and coth last.
        if (isShirt) {
            // Because closePattern is also passed as clotheIndex, the pattern picks the branch.
            // Pattern 3 takes the clotheIndex > 1 branch, while pattern 1 takes the
            // default-pattern branch.
            UpdateJockey (closePattern, closePattern , coth);
        } else {
            UpdateJockeyHand (closePattern, closePattern , coth);
        }
        // Width and height are compared with the float resolution. For example, a 256x256 texture
        // with a resolution of 200x300 is released and replaced by a new 200x300 texture with a
        // 32-bit depth buffer.
        if (camera.targetTexture.width != cusRes.x || camera.targetTexture.height != cusRes.y)
        {
            camera.targetTexture.Release();
            camera.targetTexture = new RenderTexture((int)cusRes.x, (int)cusRes.y, 32);
        }
        //render photo
        UnityEngine.RenderTexture.active = camera.targetTexture;

        // Renders through the singleton's camera, which is this component's camera when the method
        // runs on the singleton.
        instance.camera.Render();

        //setup temporary texture
        Texture2D photo = new Texture2D((int)cusRes.x, (int)cusRes.y, UnityEngine.TextureFormat.ARGB32, false, true);
        // read pixels
        photo.ReadPixels(new UnityEngine.Rect(0, 0, (int)cusRes.x, (int)cusRes.y), 0, 0);
        // ReadPixels above copies from RenderTexture.active into the photo at (0,0). GetPixels
        // then returns those values as floats from 0 to 1.
        var arrColor = photo.GetPixels();

        // remove color of Background
        for (int i = 0; i < arrColor.Length; i++)
        {
            // A pixel becomes fully transparent only when all three channels are below 50/255,
            // about 0.196. For example, (0.1, 0.1, 0.1) is cleared, while (0.1, 0.3, 0.1) keeps
            // its alpha.
            if (arrColor[i].r < 50f / 255 
                && arrColor[i].g < 50f / 255 
                && arrColor[i].b < 50f / 255)
            {
                arrColor[i].a = 0;
            } 
        }
        photo.SetPixels(0, 0, (int)cusRes.x, (int)cusRes.y, arrColor);
        // Apply uploads the edited pixels to the GPU. Without it, the UITexture would not show the
        // transparency changes.
        photo.Apply();
        return photo;
    }

    /// <summary>
    /// Set shirt on Model
    /// </summary>
    private void UpdateJockey(int clotheIndex,int closePattern , int handPattern)
    {
        // Material 1 holds the shirt decal and material 0 holds the hand decal. A texture left
        // null clears that decal slot.
        Texture tex = null;
        Texture tex2 = null;
        if (jockey == null)
        {
            return;
        }
        // Examples: (3,3,2) loads Clothes/3 and Hands/2. (1,1,2) loads Clothes/0 and Hands/2.
        // (1,1,0) clears both decals.
        if (clotheIndex > 1)
        {
            if (closePattern > 0)
            {
                tex = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + closePattern, true) as UnityEngine.Texture;
            }
            jockey.materials[1].SetTexture("_DecalTex1", tex);
            if (handPattern > 0)
            {
                tex2 = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern, true) as UnityEngine.Texture;
            }
            jockey.materials[0].SetTexture("_DecalTex1", tex2);
        }
        else
        {
            if (handPattern > 0)
            {
                tex = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + DEFAULT_PATTERN, true) as UnityEngine.Texture;
                tex2 = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern, true) as UnityEngine.Texture;
            }
            jockey.materials[1].SetTexture("_DecalTex1", tex);
            jockey.materials[0].SetTexture("_DecalTex1", tex2);
        }

    }

    /// <summary>
    /// Set shirt on Model
    /// </summary>
    private void UpdateJockeyHand(int clotheIndex, int handPattern, int closePattern)
    {
        // Same slots as UpdateJockey, but the second parameter is the hand pattern and the third
        // is the shirt pattern.
        Texture tex = null;
        Texture tex2 = null;
        if (jockey == null)
        {
            return;
        }
        if (clotheIndex > 1)
        {
            if (closePattern > 0)
            {
                tex = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + closePattern, true) as UnityEngine.Texture;
            }
            jockey.materials[1].SetTexture("_DecalTex1", tex);
            if (handPattern > 0)
            {
                tex2 = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern, true) as UnityEngine.Texture;
            }
            jockey.materials[0].SetTexture("_DecalTex1", tex2);
        }
        else
        {
            // Examples: (1,1,4) loads Clothes/4 and Hands/0. (1,1,0) clears both decals. In the
            // other branch, (3,3,2) loads Clothes/2 and Hands/3.
            if (closePattern > 0)
            {
                tex = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + closePattern, true) as UnityEngine.Texture;
                tex2 = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + DEFAULT_PATTERN, true) as UnityEngine.Texture;
            }
            jockey.materials[1].SetTexture("_DecalTex1", tex);
            jockey.materials[0].SetTexture("_DecalTex1", tex2);
        }
    }

    /// <summary>
    /// Set shirt on Model
    /// </summary>
    private void UpdateJockeyColor(UserStatusEntity userEntity)
    {
        // Each user field indexes Define.BASE_COLORS directly. _Color takes the background color
        // and _Color1 the foreground color, on material 0 for the arm and material 1 for the
        // shirt.
        if (jockey == null)
        {
            return;
        }
        //Jockey arm
			jockey.materials[0].SetColor("_Color1", Define.BASE_COLORS[userEntity.jockey_arm_fcolor]);
			jockey.materials[0].SetColor("_Color", Define.BASE_COLORS[userEntity.jockey_arm_bgcolor]);
        //Jockey shirt
			jockey.materials[1].SetColor("_Color", Define.BASE_COLORS[userEntity.jockey_bgcolor]);
			jockey.materials[1].SetColor("_Color1", Define.BASE_COLORS[userEntity.jockey_fcolor]);
    }

    /// <summary>
    /// Destroys the whole booth object. Because a destroyed Unity object compares equal to null,
    /// the next Instance access builds a new booth.
    /// </summary>
    public void Clear()
    {
        Destroy(gameObject);
    }

    #endregion
}
