using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000AFF RID: 2815
public class ScriptHorsePhotoBoothManager : MonoBehaviour
{
	// (get) Token: 0x06004605 RID: 17925 RVA: 0x00222D1C File Offset: 0x0022111C
	public static ScriptHorsePhotoBoothManager Instance
	{
		get
		{
			// The instance stays null if the prefab fails to load, and every access retries the
			// load.
			if (ScriptHorsePhotoBoothManager.instance == null)
			{
				GameObject gameObject = ResourcesManager.Load("Prefabs/HorsePhotoBooth", true) as GameObject;
				if (gameObject != null)
				{
					gameObject = UnityEngine.Object.Instantiate<GameObject>(gameObject);
					gameObject.name = "PhotoBooth";
					// The booth is placed far along x (2354) with its own camera. The ambient
					// light change applies to the whole scene.
					gameObject.transform.position = new Vector3(2354f, 0f, 0f);
					ScriptHorsePhotoBoothManager.instance = gameObject.GetComponent<ScriptHorsePhotoBoothManager>();
					// The horse model is loaded once per booth instance and reused for every
					// photo.
					ScriptHorsePhotoBoothManager.instance.horseScript = HorseLoader.LoadHorsePhoto(ScriptHorsePhotoBoothManager.instance.horseTransform);
					RenderSettings.ambientLight = Color.white;
				}
			}
			return ScriptHorsePhotoBoothManager.instance;
		}
	}

	// Token: 0x06004606 RID: 17926 RVA: 0x000043F7 File Offset: 0x000025F7
	private void Awake()
	{
	}

	// Token: 0x06004607 RID: 17927 RVA: 0x000043F7 File Offset: 0x000025F7
	private void Start()
	{
	}

	// Token: 0x06004608 RID: 17928 RVA: 0x000043F7 File Offset: 0x000025F7
	private void Update()
	{
	}

	// Token: 0x06004609 RID: 17929 RVA: 0x00222DBE File Offset: 0x002211BE
	public void SetTargetResolution(Vector2 res)
	{
		this.resolution = res;
	}

	// Token: 0x0600460A RID: 17930 RVA: 0x00222DC8 File Offset: 0x002211C8
	public void SetTargetResolution(int x, int y)
	{
		Vector2 vector = new Vector2((float)x, (float)y);
		this.resolution = vector;
	}

	// Token: 0x0600460B RID: 17931 RVA: 0x00222DE4 File Offset: 0x002211E4
	public Texture2D GetPhoto(HorseEntity entity)
	{
		// This uses the resolution set through SetTargetResolution.
		return this.GetPhoto(entity, this.resolution);
	}

	// Token: 0x0600460C RID: 17932 RVA: 0x00222DF7 File Offset: 0x002211F7
	public void GetPhoto(HorseEntity entity, UITexture targetTexture)
	{
		base.StartCoroutine(this.SetHorseImage(entity, targetTexture));
	}

	// Token: 0x0600460D RID: 17933 RVA: 0x00222E08 File Offset: 0x00221208
	public void GetPhoto(HorseEntity entity, Material mat)
	{
		base.StartCoroutine(this.SetHorseImage(entity, mat));
	}

	// Token: 0x0600460E RID: 17934 RVA: 0x00222E19 File Offset: 0x00221219
	public void GetPhoto(HorseEntity entity, UITexture targetTexture, Vector2 cusRes)
	{
		base.StartCoroutine(this.SetHorseImage(entity, targetTexture, cusRes));
	}

	// Token: 0x0600460F RID: 17935 RVA: 0x00222E2C File Offset: 0x0022122C
	private IEnumerator SetHorseImage(HorseEntity entity, UITexture targetTexture)
	{
		// The coroutine waits for the end of the frame before the render and ReadPixels.
		yield return new WaitForEndOfFrame();
		Texture2D photo = this.GetPhoto(entity);
		this.ReplacePhoto(targetTexture.mainTexture, photo);
		targetTexture.mainTexture = photo;
		yield break;
	}

	// Token: 0x06004610 RID: 17936 RVA: 0x00222E58 File Offset: 0x00221258
	private IEnumerator SetHorseImage(HorseEntity entity, Material material)
	{
		yield return new WaitForEndOfFrame();
		Texture2D photo = this.GetPhoto(entity);
		this.ReplacePhoto(material.mainTexture, photo);
		material.mainTexture = photo;
		yield break;
	}

	// Token: 0x06004611 RID: 17937 RVA: 0x00222E84 File Offset: 0x00221284
	private IEnumerator SetHorseImage(HorseEntity entity, UITexture targetTexture, Vector2 cusRes)
	{
		yield return new WaitForEndOfFrame();
		Texture2D photo = this.GetPhoto(entity, cusRes);
		this.ReplacePhoto(targetTexture.mainTexture, photo);
		targetTexture.mainTexture = photo;
		yield break;
	}

	private void ReplacePhoto(Texture previous, Texture2D photo)
	{
		this.photos.Add(photo);
		if (previous != null && previous != photo && this.photos.Remove(previous))
		{
			UnityEngine.Object.Destroy(previous);
		}
	}

	// Token: 0x06004612 RID: 17938 RVA: 0x00222EB8 File Offset: 0x002212B8
	public Texture2D GetPhoto(HorseEntity entity, Vector2 cusRes)
	{
		return this.GetPhoto(entity, cusRes, this.defaultCameraViewpointSize);
	}

	// Token: 0x06004613 RID: 17939 RVA: 0x00222EC8 File Offset: 0x002212C8
	public Texture2D GetPhoto(HorseEntity entity, Vector2 cusRes, float viewSize)
	{
		// The skin is applied to the shared model, and its animation is stopped so the photo shows
		// a still pose.
		this.horseScript.UpdateSkin(entity);
		if (this.horseScript.Anim != null)
		{
			this.horseScript.Anim.Stop();
		}
		this.camera.fieldOfView = viewSize;
		// The render texture is rebuilt only when its size differs from the request. The new one
		// has a 32-bit depth buffer.
		if ((float)this.camera.targetTexture.width != cusRes.x || (float)this.camera.targetTexture.height != cusRes.y)
		{
			this.camera.targetTexture.Release();
			this.camera.targetTexture = new RenderTexture((int)cusRes.x, (int)cusRes.y, 32);
		}
		// ReadPixels copies from RenderTexture.active. That property is left pointing at the
		// booth's target after return.
		RenderTexture.active = this.camera.targetTexture;
		this.camera.Render();
		// The result is linear, has no mipmaps, and has the requested size. For example, 256x256
		// gives a 256x256 ARGB32 texture.
		Texture2D texture2D = new Texture2D((int)cusRes.x, (int)cusRes.y, TextureFormat.ARGB32, false, true);
		texture2D.ReadPixels(new Rect(0f, 0f, (float)((int)cusRes.x), (float)((int)cusRes.y)), 0, 0);
		texture2D.Apply();
		// The field of view goes back to the default, so a custom viewSize affects only this call.
		this.camera.fieldOfView = this.defaultCameraViewpointSize;
		return texture2D;
	}

	// Token: 0x04004A54 RID: 19028
	[SerializeField]
	protected Camera camera;

	// Token: 0x04004A55 RID: 19029
	[SerializeField]
	protected RenderTexture tex;

	// Token: 0x04004A56 RID: 19030
	[SerializeField]
	protected Transform horseTransform;

	// Token: 0x04004A57 RID: 19031
	[SerializeField]
	protected Vector2 resolution;

	// Token: 0x04004A58 RID: 19032
	[SerializeField]
	protected float defaultCameraViewpointSize = 2.2f;

	// Token: 0x04004A59 RID: 19033
	protected HorseObjectBase horseScript;

	// Token: 0x04004A5A RID: 19034
	private static ScriptHorsePhotoBoothManager instance;

	private HashSet<Texture> photos = new HashSet<Texture>();
}
