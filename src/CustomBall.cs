/*
 * Stores one ball's look and handling settings, persists them in PlayerPrefs under keys prefixed
 * by BallID, and applies them to the renderer: material 1 takes the main texture, and material 0
 * takes the decal and its "_Mask". Images come from Resources paths or, when the matching Resource
 * flag is 0, from six static slots shared by all balls. Those slots load asynchronously from file
 * paths stored under "TextureSlot_n" and "DecalSlot_n". A finished load applies itself to the
 * static CurrentContext ball and clears it, and FixedUpdate catches slot textures that arrived
 * with no context. Temp fields snapshot the settings for reverting, and FX and bling prefabs
 * occupy BallExtras.ExtraObjects entries 0 and 1.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class CustomBall : MonoBehaviour
{
	public string CustomName;

	private string DebugTexture;

	/// <summary>
	/// Nonzero means MainTex is a Resources path; 0 means the main texture comes from
	/// TextureSlots[BallIDIndex] instead.
	/// </summary>
	public int MainResource;

	public string MainTex;

	/// <summary>
	/// 1 gives the main texture Repeat wrap in UpdateMainOffset; any other value gives Clamp.
	/// </summary>
	public int MainRepeat;

	/// <summary>
	/// Grey level for the "_SpecColor" of material 1, while MainReflection feeds its "_Blend".
	/// </summary>
	public float MainSpec;

	public float MainReflection;

	public Vector2 MainTile;

	public Vector2 MainOffset;

	public Color MainColor;

	/// <summary>
	/// Same meaning as MainResource, but for the decal texture on material 0 and DecalSlots.
	/// </summary>
	public int DecalResource;

	public string DecalTex;

	/// <summary>
	/// Resources path of the "_Mask" texture on material 0; "None" loads "Items/Decals/Decal_None"
	/// instead.
	/// </summary>
	public string DecalMask;

	/// <summary>
	/// 1 tiles decal and mask with the DecalRepeat* values and Repeat wrap; any other value places
	/// them once with DecalTile, DecalOffset, DecalMaskOffset and Clamp wrap.
	/// </summary>
	public int DecalRepeat;

	public float DecalSpec;

	/// <summary>
	/// Alpha given to the decal tint in UpdateDecalColor, but only while material 0 has a texture.
	/// </summary>
	public float DecalAlpha;

	public float DecalReflection;

	public Vector2 DecalTile;

	public Vector2 DecalOffset;

	public Vector2 DecalMaskOffset;

	public Vector2 DecalRepeatTile;

	public Vector2 DecalRepeatOffset;

	public Vector2 DecalRepeatMaskOffset;

	public Color DecalColor;

	public int Speed;

	public int Spin;

	/// <summary>
	/// Nonzero makes UpdateCustomBallNoExtra put BouncyRef on the collider.
	/// </summary>
	public int Bouncy;

	/// <summary>
	/// Resources paths of the bling and FX prefabs; "None" or empty means no instance is created.
	/// </summary>
	public string Bling;

	public string FX;

	/// <summary>
	/// Snapshot of every setting above, written by SaveToTemp and SaveCustomBall and copied back by
	/// ResetCustomBall.
	/// </summary>
	public string TempCustomName;

	public int TempMainResource;

	public string TempMainTex;

	public int TempMainRepeat;

	public float TempMainSpec;

	public float TempMainReflection;

	public Vector2 TempMainTile;

	public Vector2 TempMainOffset;

	public Color TempMainColor;

	public int TempDecalResource;

	public string TempDecalMask;

	public string TempDecalTex;

	public int TempDecalRepeat;

	public float TempDecalSpec;

	public float TempDecalAlpha;

	public float TempDecalReflection;

	public Vector2 TempDecalTile;

	public Vector2 TempDecalOffset;

	public Vector2 TempDecalMaskOffset;

	public Vector2 TempDecalRepeatTile;

	public Vector2 TempDecalRepeatOffset;

	public Vector2 TempDecalRepeatMaskOffset;

	public Color TempDecalColor;

	public int TempSpeed;

	public int TempSpin;

	public int TempBouncy;

	public string TempBling;

	public string TempFX;

	/// <summary>
	/// Prefix of every per-ball PlayerPrefs key.
	/// </summary>
	public string BallID;

	/// <summary>
	/// Index into the six-entry slot arrays and suffix of the "TextureSlot_" and "DecalSlot_" keys,
	/// so it must be 0 to 5.
	/// </summary>
	public int BallIDIndex;

	public PhysicMaterial BouncyRef;

	public Texture2D ImgHolder;

	/// <summary>
	/// Six decal images shared by all instances and indexed by BallIDIndex; LoadDecalSlot fills
	/// them and GetCustomTexture searches them.
	/// </summary>
	[NonSerialized]
	public static Texture2D[] DecalSlots = new Texture2D[6];

	/// <summary>
	/// Six main-texture images, shared and indexed like DecalSlots.
	/// </summary>
	[NonSerialized]
	public static Texture2D[] TextureSlots = new Texture2D[6];

	/// <summary>
	/// Ball that the next finished slot load applies to. The loader clears it, so there is one
	/// pending target at a time and a later request replaces an earlier one.
	/// </summary>
	[NonSerialized]
	public static CustomBall CurrentContext;

	[NonSerialized]
	private static bool CamInit;

	/// <summary>
	/// BallExtras on the same object. UpdateFX and UpdateBling use it without a null check, so that
	/// component must be present before they run.
	/// </summary>
	private BallExtras FXExtras;

	/// <summary>
	/// Guard that makes UpdateCustomBallNoExtra return at once if it is already running.
	/// </summary>
	private bool Updating;

	/// <summary>
	/// PositionConstraint of the current bling or FX instance, set only when the spawned prefab has
	/// one; ScaleBling, ScaleFX and ForceUpdate act on these.
	/// </summary>
	private PositionConstraint BlingPS;

	private PositionConstraint FXPS;

	/// <summary>
	/// Defaults used until InitCustomBall reads PlayerPrefs; the Temp values set here are replaced
	/// when InitCustomBall calls SaveToTemp, and Bouncy keeps its default of 0.
	/// </summary>
	public CustomBall()
	{
		CustomName = "Custom_1";
		DebugTexture = string.Empty;
		MainResource = 1;
		MainTex = "None";
		MainRepeat = 1;
		MainSpec = 0.5f;
		MainReflection = 0.5f;
		MainTile = new Vector2(1f, 1f);
		MainOffset = new Vector2(0f, 0f);
		MainColor = Color.gray;
		DecalResource = 1;
		DecalTex = "None";
		DecalMask = "None";
		DecalRepeat = 1;
		DecalSpec = 0.5f;
		DecalAlpha = 1f;
		DecalReflection = 0.5f;
		DecalTile = new Vector2(5f, 2.6f);
		DecalOffset = new Vector2(-2f, -0.8f);
		DecalMaskOffset = new Vector2(0f, 0f);
		DecalRepeatTile = new Vector2(6f, 3f);
		DecalRepeatOffset = new Vector2(0f, 0f);
		DecalRepeatMaskOffset = new Vector2(0f, 0f);
		DecalColor = Color.gray;
		Speed = 3;
		Spin = 3;
		Bling = "None";
		FX = "None";
		TempCustomName = "Custom_1";
		TempMainResource = 1;
		TempMainTex = "None";
		TempMainRepeat = 1;
		TempMainSpec = 0.5f;
		TempMainReflection = 0.5f;
		TempMainTile = new Vector2(1f, 1f);
		TempMainOffset = new Vector2(0f, 0f);
		TempMainColor = Color.gray;
		TempDecalResource = 1;
		TempDecalMask = "None";
		TempDecalTex = "None";
		TempDecalRepeat = 1;
		TempDecalAlpha = 1f;
		TempDecalTile = new Vector2(5f, 2.6f);
		TempDecalOffset = new Vector2(-2f, -0.8f);
		TempDecalMaskOffset = new Vector2(-2f, -0.8f);
		TempDecalRepeatTile = new Vector2(6f, 3f);
		TempDecalRepeatOffset = new Vector2(0f, 0f);
		TempDecalRepeatMaskOffset = new Vector2(0f, 0f);
		TempDecalColor = Color.gray;
		TempSpeed = 3;
		TempSpin = 3;
		TempBling = "None";
		TempFX = "None";
	}

	/// <summary>
	/// Starts loading all six main and decal slots from their stored paths. CurrentContext is
	/// cleared first so none of these loads is applied to a ball; balls in slot mode pick the
	/// results up in FixedUpdate. LoadCamTexture and LoadCamDecal contain no yield, so their bodies
	/// run during the call, and the StartCoroutine wrapped around them ends at once.
	/// </summary>
	public static void InitCamTextures(MonoBehaviour behaviour)
	{
		Debug.Log("InitCamTextures");
		CurrentContext = null;
		// i runs from 1 to 6 because the loaders take one-based slot numbers.
		for (int i = 1; i < 7; i++)
		{
			// Unity's bool test also fails for a destroyed behaviour, in which case nothing is
			// started.
			if (behaviour)
			{
				behaviour.StartCoroutine(LoadCamTexture(behaviour, i));
			}
		}
		for (int j = 1; j < 7; j++)
		{
			if (behaviour)
			{
				behaviour.StartCoroutine(LoadCamDecal(behaviour, j));
			}
		}
		CamInit = true;
	}

	/// <summary>
	/// Handles one slot and leaves CurrentContext as the caller set it, so the load lands on that
	/// ball. Calling LoadCamDecal directly is enough, because it runs its body at once and starts
	/// the real load on behaviour.
	/// </summary>
	public static IEnumerator InitCamDecalTexture(MonoBehaviour behaviour, int i)
	{
		Debug.Log(RuntimeServices.op_Addition("InitCamDecal " + i + " ", behaviour));
		if (behaviour)
		{
			LoadCamDecal(behaviour, i);
			yield return null;
		}
	}

	/// <summary>
	/// Main-texture counterpart of InitCamDecalTexture; i is one-based, so UpdateMainTexture passes
	/// BallIDIndex + 1.
	/// </summary>
	public static IEnumerator InitCamMainTexture(MonoBehaviour behaviour, int i)
	{
		Debug.Log(RuntimeServices.op_Addition("InitCamTextures " + i + " ", behaviour));
		if (behaviour)
		{
			LoadCamTexture(behaviour, i);
			yield return null;
		}
	}

	/// <summary>
	/// Destroys every slot image and empties both arrays. When a path is still stored, a later
	/// update in slot mode starts a fresh load for that slot.
	/// </summary>
	public static void CleanUpTextures()
	{
		for (int i = 0; i < DecalSlots.Length; i++)
		{
			UnityEngine.Object.Destroy(DecalSlots[i]);
			DecalSlots[i] = null;
		}
		for (int j = 0; j < TextureSlots.Length; j++)
		{
			UnityEngine.Object.Destroy(TextureSlots[j]);
			TextureSlots[j] = null;
		}
	}

	/// <summary>
	/// Works like LoadCamTexture but takes the URL as given instead of building it from
	/// PlayerPrefs. An i from 1 to 6 picks slot i - 1, and other values start nothing.
	/// </summary>
	public static IEnumerator DebugCamTexture(MonoBehaviour behaviour, string path, int i)
	{
		Debug.Log("DebugCamTexture " + i);
		switch (i)
		{
			case 1:
				behaviour.StartCoroutine(initTextureLoaded1(path));
				break;
			case 2:
				behaviour.StartCoroutine(initTextureLoaded2(path));
				break;
			case 3:
				behaviour.StartCoroutine(initTextureLoaded3(path));
				break;
			case 4:
				behaviour.StartCoroutine(initTextureLoaded4(path));
				break;
			case 5:
				behaviour.StartCoroutine(initTextureLoaded5(path));
				break;
			case 6:
				behaviour.StartCoroutine(initTextureLoaded6(path));
				break;
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public static IEnumerator LoadCamTexture(MonoBehaviour behaviour, int i)
	{
		string key = "TextureSlot_" + (i - 1);
		string path = PlayerPrefs.GetString(key);
		string url = "file://" + path;
		switch (i)
		{
			case 1:
				behaviour.StartCoroutine(initTextureLoaded1(url));
				break;
			case 2:
				behaviour.StartCoroutine(initTextureLoaded2(url));
				break;
			case 3:
				behaviour.StartCoroutine(initTextureLoaded3(url));
				break;
			case 4:
				behaviour.StartCoroutine(initTextureLoaded4(url));
				break;
			case 5:
				behaviour.StartCoroutine(initTextureLoaded5(url));
				break;
			case 6:
				behaviour.StartCoroutine(initTextureLoaded6(url));
				break;
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}

	/// <summary>
	/// Decal version of LoadCamTexture, reading "DecalSlot_" + (i - 1) and filling DecalSlots[i -
	/// 1].
	/// </summary>
	public static IEnumerator LoadCamDecal(MonoBehaviour behaviour, int i)
	{
		Debug.Log(RuntimeServices.op_Addition("LoadCamDecal " + i + " ", behaviour));
		string key = "DecalSlot_" + (i - 1);
		string path = PlayerPrefs.GetString(key);
		string url = "file://" + path;
		Debug.Log("path : " + url);
		switch (i)
		{
			case 1:
				behaviour.StartCoroutine(initDecalLoaded1(url));
				break;
			case 2:
				behaviour.StartCoroutine(initDecalLoaded2(url));
				break;
			case 3:
				behaviour.StartCoroutine(initDecalLoaded3(url));
				break;
			case 4:
				behaviour.StartCoroutine(initDecalLoaded4(url));
				break;
			case 5:
				behaviour.StartCoroutine(initDecalLoaded5(url));
				break;
			case 6:
				behaviour.StartCoroutine(initDecalLoaded6(url));
				break;
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}

	/// <summary>
	/// Returns the first slot image whose name matches, searching decal slots before main slots, or
	/// null when none does.
	/// </summary>
	public static Texture2D GetCustomTexture(string name)
	{
		for (int i = 0; i < DecalSlots.Length; i++)
		{
			if (DecalSlots[i] != null && DecalSlots[i].name == name)
			{
				return DecalSlots[i];
			}
		}
		for (int i = 0; i < TextureSlots.Length; i++)
		{
			if (TextureSlots[i] != null && TextureSlots[i].name == name)
			{
				return TextureSlots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Destroys the texture if it exists. Setting the parameter to null changes only this local
	/// copy, not the caller's field or material slot.
	/// </summary>
	public static void CleanUp(Texture2D texture)
	{
		if (texture)
		{
			UnityEngine.Object.Destroy(texture);
			texture = null;
		}
	}

	/// <summary>
	/// Overload for the Texture type returned by Material.mainTexture and GetTexture.
	/// </summary>
	public static void CleanUp(Texture texture)
	{
		if (texture)
		{
			UnityEngine.Object.Destroy(texture);
			texture = null;
		}
	}

	/// <summary>
	/// Coroutine that replaces one main slot. It destroys the old image and waits for the download.
	/// On success it builds a new mipmapped texture, decodes the bytes into it with LoadImage,
	/// which resizes it to the image, then compresses it. If CurrentContext is set, the result goes
	/// onto that ball's material 1 and its color and UV are reapplied before the context is
	/// cleared.
	/// </summary>
	private static IEnumerator LoadTextureSlot(int slot, string ImageURL)
	{
		CleanUp(TextureSlots[slot]);
		WWW www = new WWW(ImageURL);
		yield return www;
		// On a download error no texture is created and CurrentContext stays set for whichever
		// load finishes next.
		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D texture = new Texture2D(256, 256, TextureFormat.PVRTC_RGBA2, true);
			TextureSlots[slot] = texture;
			texture.LoadImage(www.bytes);
			texture.anisoLevel = 5;
			texture.filterMode = FilterMode.Bilinear;
			// Compress(false) chooses the faster, lower-quality compression.
			texture.Compress(false);
			if (CurrentContext != null)
			{
				// Main images go on material 1; UV is reapplied because wrap mode lives on the new
				// texture object.
				CurrentContext.renderer.materials[1].mainTexture = texture;
				CurrentContext.UpdateMainColor();
				CurrentContext.UpdateUV();
				CurrentContext = null;
			}
		}
		// Dispose runs on both the success and error paths.
		www.Dispose();
	}

	/// <summary>
	/// Decal counterpart of LoadTextureSlot, starting from a smaller texture and filling
	/// DecalSlots. On success, material 0 of CurrentContext gets the image, followed by decal
	/// color, mask and UV so that alpha and tiling match the new texture.
	/// </summary>
	private static IEnumerator LoadDecalSlot(int slot, string ImageURL)
	{
		CleanUp(DecalSlots[slot]);
		WWW www = new WWW(ImageURL);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D texture = new Texture2D(128, 128, TextureFormat.PVRTC_RGBA2, true);
			DecalSlots[slot] = texture;
			texture.LoadImage(www.bytes);
			texture.anisoLevel = 5;
			texture.filterMode = FilterMode.Bilinear;
			texture.Compress(false);
			if (CurrentContext != null)
			{
				CurrentContext.renderer.materials[0].mainTexture = texture;
				CurrentContext.UpdateDecalColor();
				CurrentContext.UpdateMask();
				CurrentContext.UpdateUV();
				CurrentContext = null;
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// initTextureLoadedN returns the loader for slot N - 1; the returned iterator does nothing
	/// until it is passed to StartCoroutine.
	/// </summary>
	public static IEnumerator initTextureLoaded1(string ImageURL)
	{
		return LoadTextureSlot(0, ImageURL);
	}

	public static IEnumerator initTextureLoaded2(string ImageURL)
	{
		return LoadTextureSlot(1, ImageURL);
	}

	public static IEnumerator initTextureLoaded3(string ImageURL)
	{
		return LoadTextureSlot(2, ImageURL);
	}

	public static IEnumerator initTextureLoaded4(string ImageURL)
	{
		return LoadTextureSlot(3, ImageURL);
	}

	public static IEnumerator initTextureLoaded5(string ImageURL)
	{
		return LoadTextureSlot(4, ImageURL);
	}

	public static IEnumerator initTextureLoaded6(string ImageURL)
	{
		Debug.Log(ImageURL);
		return LoadTextureSlot(5, ImageURL);
	}

	/// <summary>
	/// Same mapping for decals: initDecalLoadedN fills DecalSlots[N - 1].
	/// </summary>
	public static IEnumerator initDecalLoaded1(string ImageURL)
	{
		return LoadDecalSlot(0, ImageURL);
	}

	public static IEnumerator initDecalLoaded2(string ImageURL)
	{
		return LoadDecalSlot(1, ImageURL);
	}

	public static IEnumerator initDecalLoaded3(string ImageURL)
	{
		return LoadDecalSlot(2, ImageURL);
	}

	public static IEnumerator initDecalLoaded4(string ImageURL)
	{
		return LoadDecalSlot(3, ImageURL);
	}

	public static IEnumerator initDecalLoaded5(string ImageURL)
	{
		return LoadDecalSlot(4, ImageURL);
	}

	public static IEnumerator initDecalLoaded6(string ImageURL)
	{
		return LoadDecalSlot(5, ImageURL);
	}

	public static void initFailed(string error)
	{
		Debug.Log("textureLoadFailed: " + error);
	}

	/// <summary>
	/// Caches BallExtras early so the particle methods work before InitCustomBall runs.
	/// </summary>
	public virtual void Awake()
	{
		FXExtras = base.GetComponent("BallExtras") as BallExtras;
	}

	/// <summary>
	/// Loads every saved setting for BallID, keeping the current value for any missing key, then
	/// snapshots and applies them. Numbers are stored as strings, and the default passed is the
	/// current value turned into text, so with no saved data Speed 3 becomes "3" and parses back to
	/// 3. Only r, g and b of each color are stored, so alpha keeps its current value.
	/// </summary>
	public virtual void InitCustomBall()
	{
		FXExtras = base.GetComponent("BallExtras") as BallExtras;
		CustomName = PlayerPrefs.GetString(BallID + "Name", CustomName);
		Speed = UnityBuiltins.parseInt(PlayerPrefs.GetString(BallID + "Speed", Speed + string.Empty));
		Spin = UnityBuiltins.parseInt(PlayerPrefs.GetString(BallID + "Spin", Spin + string.Empty));
		Bouncy = UnityBuiltins.parseInt(PlayerPrefs.GetString(BallID + "Bouncy", Bouncy + string.Empty));
		MainResource = PlayerPrefs.GetInt(BallID + "MainResource", MainResource);
		MainRepeat = PlayerPrefs.GetInt(BallID + "MainRepeat", MainRepeat);
		MainTex = PlayerPrefs.GetString(BallID + "MainTex", MainTex);
		MainSpec = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainSpec", RuntimeServices.op_Addition(MainSpec, string.Empty)));
		MainReflection = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainReflection", RuntimeServices.op_Addition(MainReflection, string.Empty)));
		MainTile.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainTileX", RuntimeServices.op_Addition(MainTile.x, string.Empty)));
		MainTile.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainTileY", RuntimeServices.op_Addition(MainTile.y, string.Empty)));
		MainOffset.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainOffsetX", RuntimeServices.op_Addition(MainOffset.x, string.Empty)));
		MainOffset.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainOffsetY", RuntimeServices.op_Addition(MainOffset.y, string.Empty)));
		MainColor.r = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainColorR", RuntimeServices.op_Addition(MainColor.r, string.Empty)));
		MainColor.g = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainColorG", RuntimeServices.op_Addition(MainColor.g, string.Empty)));
		MainColor.b = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "MainColorB", RuntimeServices.op_Addition(MainColor.b, string.Empty)));
		Bling = PlayerPrefs.GetString(BallID + "Bling", Bling);
		FX = PlayerPrefs.GetString(BallID + "FX", FX);
		DecalResource = PlayerPrefs.GetInt(BallID + "DecalResource", DecalResource);
		DecalRepeat = PlayerPrefs.GetInt(BallID + "DecalRepeat", DecalRepeat);
		DecalTex = PlayerPrefs.GetString(BallID + "DecalTex", DecalTex);
		DecalMask = PlayerPrefs.GetString(BallID + "DecalMask", DecalMask);
		DecalSpec = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalSpec", RuntimeServices.op_Addition(DecalSpec, string.Empty)));
		DecalAlpha = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalAlpha", RuntimeServices.op_Addition(DecalAlpha, string.Empty)));
		DecalReflection = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalReflection", RuntimeServices.op_Addition(DecalReflection, string.Empty)));
		DecalTile.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalTileX", RuntimeServices.op_Addition(DecalTile.x, string.Empty)));
		DecalTile.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalTileY", RuntimeServices.op_Addition(DecalTile.y, string.Empty)));
		DecalOffset.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalOffsetX", RuntimeServices.op_Addition(DecalOffset.x, string.Empty)));
		DecalOffset.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalOffsetY", RuntimeServices.op_Addition(DecalOffset.y, string.Empty)));
		DecalMaskOffset.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalMaskOffsetX", RuntimeServices.op_Addition(DecalMaskOffset.x, string.Empty)));
		DecalMaskOffset.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalMaskOffsetY", RuntimeServices.op_Addition(DecalMaskOffset.y, string.Empty)));
		DecalRepeatTile.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatTileX", RuntimeServices.op_Addition(DecalRepeatTile.x, string.Empty)));
		DecalRepeatTile.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatTileY", RuntimeServices.op_Addition(DecalRepeatTile.y, string.Empty)));
		DecalRepeatOffset.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatOffsetX", RuntimeServices.op_Addition(DecalRepeatOffset.x, string.Empty)));
		DecalRepeatOffset.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatOffsetY", RuntimeServices.op_Addition(DecalRepeatOffset.y, string.Empty)));
		DecalRepeatMaskOffset.x = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatMaskOffsetX", RuntimeServices.op_Addition(DecalRepeatMaskOffset.x, string.Empty)));
		DecalRepeatMaskOffset.y = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalRepeatMaskOffsetY", RuntimeServices.op_Addition(DecalRepeatMaskOffset.y, string.Empty)));
		DecalColor.r = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalColorR", RuntimeServices.op_Addition(DecalColor.r, string.Empty)));
		DecalColor.g = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalColorG", RuntimeServices.op_Addition(DecalColor.g, string.Empty)));
		DecalColor.b = UnityBuiltins.parseFloat(PlayerPrefs.GetString(BallID + "DecalColorB", RuntimeServices.op_Addition(DecalColor.b, string.Empty)));
		// Snapshot taken before applying, so ResetCustomBall reverts to exactly what was loaded.
		SaveToTemp();
		UpdateCustomBall();
	}

	/// <summary>
	/// Copies every live setting into its Temp field; ResetCustomBall undoes any edits made after
	/// this point.
	/// </summary>
	public virtual void SaveToTemp()
	{
		TempCustomName = CustomName;
		TempMainResource = MainResource;
		TempMainTex = MainTex;
		TempMainRepeat = MainRepeat;
		TempMainSpec = MainSpec;
		TempMainReflection = MainReflection;
		TempMainTile = MainTile;
		TempMainOffset = MainOffset;
		TempMainColor = MainColor;
		TempDecalResource = DecalResource;
		TempDecalMask = DecalMask;
		TempDecalTex = DecalTex;
		TempDecalRepeat = DecalRepeat;
		TempDecalSpec = DecalSpec;
		TempDecalAlpha = DecalAlpha;
		TempDecalReflection = DecalReflection;
		TempDecalTile = DecalTile;
		TempDecalOffset = DecalOffset;
		TempDecalMaskOffset = DecalMaskOffset;
		TempDecalRepeatTile = DecalRepeatTile;
		TempDecalRepeatOffset = DecalRepeatOffset;
		TempDecalRepeatMaskOffset = DecalRepeatMaskOffset;
		TempDecalColor = DecalColor;
		TempSpeed = Speed;
		TempSpin = Spin;
		TempBouncy = Bouncy;
		TempBling = Bling;
		TempFX = FX;
	}

	/// <summary>
	/// Chooses material 1's texture. With MainResource nonzero, the previous texture is destroyed
	/// and a fresh copy of the Resources asset at MainTex is used; "None" means no texture and also
	/// clears this ball's stored slot path. With MainResource 0, a loaded slot image is used, and
	/// an empty stored path leaves the material bare. Otherwise a load starts with this ball as
	/// CurrentContext, so the texture appears later.
	/// </summary>
	public virtual void UpdateMainTexture()
	{
		if (MainResource != 0)
		{
			CleanUp(base.renderer.materials[1].mainTexture);
			if (MainTex == "None")
			{
				base.renderer.materials[1].mainTexture = null;
				PlayerPrefs.SetString("TextureSlot_" + BallIDIndex, string.Empty);
			}
			else
			{
				// Instantiate makes a private copy, which CleanUp destroys on the next call in
				// resource mode.
				base.renderer.materials[1].mainTexture = UnityEngine.Object.Instantiate(Resources.Load(MainTex)) as Texture;
			}
		}
		else if (TextureSlots != null && TextureSlots[BallIDIndex])
		{
			base.renderer.materials[1].mainTexture = TextureSlots[BallIDIndex];
		}
		else if (PlayerPrefs.GetString("TextureSlot_" + BallIDIndex) == string.Empty)
		{
			// Nothing is stored for this slot, so the ball shows no main texture until a path is
			// saved and the update runs again.
			MainResource = 0;
			MainTex = "None";
			base.renderer.materials[1].mainTexture = null;
			PlayerPrefs.SetString("TextureSlot_" + BallIDIndex, string.Empty);
		}
		else
		{
			Debug.Log(BallIDIndex + " " + PlayerPrefs.GetString("TextureSlot_" + BallIDIndex));
			// Marks this ball as the target of the load about to start; another request before it
			// finishes replaces the target.
			CurrentContext = this;
			StartCoroutine(InitCamMainTexture(this, BallIDIndex + 1));
		}
		// Specular and blend are applied even while a slot load is still pending.
		UpdateMainReflections();
	}

	/// <summary>
	/// MainSpec becomes a grey specular color, so 0.5 gives (0.5, 0.5, 0.5, 1).
	/// </summary>
	public virtual void UpdateMainReflections()
	{
		base.renderer.materials[1].SetColor("_SpecColor", new Color(MainSpec, MainSpec, MainSpec, 1f));
		base.renderer.materials[1].SetFloat("_Blend", MainReflection);
	}

	/// <summary>
	/// Applies tiling and offset to material 1. The wrap mode belongs to the texture itself, so for
	/// a shared slot image it changes every material that uses it.
	/// </summary>
	public virtual void UpdateMainOffset()
	{
		base.renderer.materials[1].mainTextureScale = MainTile;
		base.renderer.materials[1].mainTextureOffset = MainOffset;
		if (base.renderer.materials[1].mainTexture != null)
		{
			if (MainRepeat == 1)
			{
				base.renderer.materials[1].mainTexture.wrapMode = TextureWrapMode.Repeat;
			}
			else
			{
				base.renderer.materials[1].mainTexture.wrapMode = TextureWrapMode.Clamp;
			}
		}
	}

	public virtual void UpdateMainColor()
	{
		base.renderer.materials[1].color = MainColor;
	}

	/// <summary>
	/// Sets the decal tint, then its alpha: DecalAlpha when material 0 has a texture, and 0 when it
	/// has none. Because it reads the texture, it must run after the decal texture is assigned.
	/// </summary>
	public virtual void UpdateDecalColor()
	{
		base.renderer.materials[0].color = DecalColor;
		if (base.renderer.materials[0].mainTexture)
		{
			Color color = base.renderer.materials[0].color;
			color.a = DecalAlpha;
			base.renderer.materials[0].color = color;
		}
		else
		{
			Color color2 = base.renderer.materials[0].color;
			color2.a = 0f;
			base.renderer.materials[0].color = color2;
		}
	}

	/// <summary>
	/// Replaces the FX instance in ExtraObjects[0]. Destroy is deferred to the end of the frame, so
	/// the entry is nulled at once for the next check to see it as empty. A prefab with a
	/// PositionConstraint is scaled to 32 on each axis and left unparented for the constraint to
	/// position. Any other prefab is parented to the ball at its local origin.
	/// </summary>
	public virtual void UpdateFX()
	{
		if (FXExtras.ExtraObjects[0])
		{
			UnityEngine.Object.Destroy(FXExtras.ExtraObjects[0]);
			FXExtras.ExtraObjects[0] = null;
		}
		Vector3 worldScale = default(Vector3);
		if (FXExtras.ExtraObjects[0] == null && FX != "None" && FX != string.Empty)
		{
			FXExtras.ExtraObjects[0] = UnityEngine.Object.Instantiate(Resources.Load(FX, typeof(GameObject))) as GameObject;
			// Unity's bool test on GetComponent's result is false when the prefab has no
			// PositionConstraint.
			if (FXExtras.ExtraObjects[0].GetComponent("PositionConstraint"))
			{
				FXPS = FXExtras.ExtraObjects[0].GetComponent("PositionConstraint") as PositionConstraint;
				Vector3 localScale = FXPS.gameObject.transform.localScale;
				localScale.x = 32f;
				FXPS.gameObject.transform.localScale = localScale;
				Vector3 localScale2 = FXPS.gameObject.transform.localScale;
				localScale2.y = 32f;
				FXPS.gameObject.transform.localScale = localScale2;
				Vector3 localScale3 = FXPS.gameObject.transform.localScale;
				localScale3.z = 32f;
				FXPS.gameObject.transform.localScale = localScale3;
				return;
			}
			// The instance has no parent yet, so lossyScale is its own scale; reapplying it as
			// localScale after parenting keeps the prefab's scale values relative to the ball.
			worldScale = FXExtras.ExtraObjects[0].transform.lossyScale;
			// Rotation is zeroed before parenting and the saved local rotation is restored
			// afterwards, so the instance ends with the prefab's own local rotation relative to
			// the ball instead of one adjusted for the ball's current orientation.
			Quaternion originalRotation = FXExtras.ExtraObjects[0].transform.localRotation;
			Quaternion localRotation2 = FXExtras.ExtraObjects[0].transform.localRotation;
			localRotation2.x = 0f;
			FXExtras.ExtraObjects[0].transform.localRotation = localRotation2;
			Quaternion localRotation3 = FXExtras.ExtraObjects[0].transform.localRotation;
			localRotation3.y = 0f;
			FXExtras.ExtraObjects[0].transform.localRotation = localRotation3;
			Quaternion localRotation4 = FXExtras.ExtraObjects[0].transform.localRotation;
			localRotation4.z = 0f;
			FXExtras.ExtraObjects[0].transform.localRotation = localRotation4;
			FXExtras.ExtraObjects[0].transform.parent = base.transform;
			FXExtras.ExtraObjects[0].transform.localScale = worldScale;
			FXExtras.ExtraObjects[0].transform.localPosition = default(Vector3);
			FXExtras.ExtraObjects[0].transform.localRotation = originalRotation;
		}
	}

	/// <summary>
	/// Same replacement as UpdateFX, but for ExtraObjects[1]. The instance and all its children
	/// first take the ball's layer, and only scale and position are reset after parenting.
	/// </summary>
	public virtual void UpdateBling()
	{
		if (FXExtras.ExtraObjects[1])
		{
			UnityEngine.Object.Destroy(FXExtras.ExtraObjects[1]);
			FXExtras.ExtraObjects[1] = null;
		}
		Vector3 worldScale = default(Vector3);
		if (FXExtras.ExtraObjects[1] == null && Bling != "None" && Bling != string.Empty)
		{
			FXExtras.ExtraObjects[1] = UnityEngine.Object.Instantiate(Resources.Load(Bling, typeof(GameObject))) as GameObject;
			// The layer is set before the constraint branch, so both cases end on the ball's
			// layer.
			MoveToLayer(FXExtras.ExtraObjects[1].transform, base.gameObject.layer);
			if (FXExtras.ExtraObjects[1].GetComponent("PositionConstraint"))
			{
				BlingPS = FXExtras.ExtraObjects[1].GetComponent("PositionConstraint") as PositionConstraint;
				Vector3 localScale = BlingPS.gameObject.transform.localScale;
				localScale.x = 32f;
				BlingPS.gameObject.transform.localScale = localScale;
				Vector3 localScale2 = BlingPS.gameObject.transform.localScale;
				localScale2.y = 32f;
				BlingPS.gameObject.transform.localScale = localScale2;
				Vector3 localScale3 = BlingPS.gameObject.transform.localScale;
				localScale3.z = 32f;
				BlingPS.gameObject.transform.localScale = localScale3;
				return;
			}
			worldScale = FXExtras.ExtraObjects[1].transform.lossyScale;
			FXExtras.ExtraObjects[1].transform.parent = base.transform;
			FXExtras.ExtraObjects[1].transform.localScale = worldScale;
			FXExtras.ExtraObjects[1].transform.localPosition = default(Vector3);
		}
	}

	/// <summary>
	/// Asks every extra object to reset its particles; DontRequireReceiver lets objects without
	/// such a handler ignore the message. Returns quietly when no BallExtras was found.
	/// </summary>
	public virtual void ResetParticles()
	{
		if (!FXExtras)
		{
			return;
		}
		Debug.Log("******************** ResetParticles ");
		for (int i = 0; i < FXExtras.ExtraObjects.Length; i++)
		{
			if (FXExtras.ExtraObjects[i])
			{
				FXExtras.ExtraObjects[i].SendMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Broadcasts "ParticlesTurnOff" the same way ResetParticles broadcasts its message.
	/// </summary>
	public virtual void TurnOffParticles()
	{
		if (!FXExtras)
		{
			return;
		}
		for (int i = 0; i < FXExtras.ExtraObjects.Length; i++)
		{
			if (FXExtras.ExtraObjects[i])
			{
				FXExtras.ExtraObjects[i].SendMessage("ParticlesTurnOff", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Broadcasts "ParticlesTurnOn" the same way.
	/// </summary>
	public virtual void TurnOnParticles()
	{
		if (!FXExtras)
		{
			return;
		}
		for (int i = 0; i < FXExtras.ExtraObjects.Length; i++)
		{
			if (FXExtras.ExtraObjects[i])
			{
				FXExtras.ExtraObjects[i].SendMessage("ParticlesTurnOn", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Sets the layer on root and then, depth first, on every descendant.
	/// </summary>
	public virtual void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			MoveToLayer(child, layer);
		}
	}

	/// <summary>
	/// Sets material 0's "_Mask" to a fresh copy of the mask at DecalMask, or of
	/// "Items/Decals/Decal_None" when DecalMask is "None".
	/// </summary>
	public virtual void UpdateMask()
	{
		if (DecalMask == "None")
		{
			base.renderer.materials[0].SetTexture("_Mask", UnityEngine.Object.Instantiate(Resources.Load("Items/Decals/Decal_None")) as Texture);
		}
		else
		{
			base.renderer.materials[0].SetTexture("_Mask", UnityEngine.Object.Instantiate(Resources.Load(DecalMask)) as Texture);
		}
	}

	/// <summary>
	/// Applies all material and physics settings without touching FX or bling. Order matters: the
	/// main texture goes before its offset and color, the decal texture before UpdateDecalColor,
	/// whose alpha depends on it, and the mask before UpdateUV sets its scale and wrap. The decal
	/// texture choice follows the same three cases as UpdateMainTexture, except that an empty
	/// stored decal path does not rewrite PlayerPrefs.
	/// </summary>
	public virtual void UpdateCustomBallNoExtra()
	{
		// Re-entry is ignored, so a call made while this method runs does nothing.
		if (Updating)
		{
			return;
		}
		Updating = true;
		UpdateMainTexture();
		UpdateMainOffset();
		UpdateMainColor();
		if (DecalResource != 0)
		{
			CleanUp(base.renderer.materials[0].mainTexture);
			if (DecalTex == "None")
			{
				base.renderer.materials[0].mainTexture = null;
				PlayerPrefs.SetString("DecalSlot_" + BallIDIndex, string.Empty);
			}
			else
			{
				base.renderer.materials[0].mainTexture = UnityEngine.Object.Instantiate(Resources.Load(DecalTex)) as Texture;
			}
		}
		else if (DecalSlots != null && DecalSlots[BallIDIndex])
		{
			base.renderer.materials[0].mainTexture = DecalSlots[BallIDIndex];
		}
		else if (PlayerPrefs.GetString("DecalSlot_" + BallIDIndex) == string.Empty)
		{
			DecalResource = 0;
			DecalTex = "None";
			base.renderer.materials[0].mainTexture = null;
		}
		else
		{
			CurrentContext = this;
			StartCoroutine(InitCamDecalTexture(this, BallIDIndex + 1));
		}
		// The previous mask copy is destroyed first, since each call instantiates a new mask
		// texture.
		CleanUp(base.renderer.materials[0].GetTexture("_Mask"));
		if (DecalMask == "None")
		{
			base.renderer.materials[0].SetTexture("_Mask", UnityEngine.Object.Instantiate(Resources.Load("Items/Decals/Decal_None")) as Texture);
		}
		else
		{
			base.renderer.materials[0].SetTexture("_Mask", UnityEngine.Object.Instantiate(Resources.Load(DecalMask)) as Texture);
		}
		UpdateDecalColor();
		UpdateDecalReflections();
		UpdateUV();
		// A Bouncy of 0 leaves the collider's material as it is rather than restoring another.
		if (Bouncy != 0 && base.gameObject.collider)
		{
			base.gameObject.collider.material = BouncyRef;
		}
		Updating = false;
	}

	/// <summary>
	/// Decal counterpart of UpdateMainReflections, acting on material 0.
	/// </summary>
	public virtual void UpdateDecalReflections()
	{
		base.renderer.materials[0].SetColor("_SpecColor", new Color(DecalSpec, DecalSpec, DecalSpec, 1f));
		base.renderer.materials[0].SetFloat("_Blend", DecalReflection);
	}

	/// <summary>
	/// Reapplies main tiling, then decal and mask tiling. In repeat mode (DecalRepeat 1) both use
	/// DecalRepeatTile with Repeat wrap, so the default 6 by 3 repeats the decal six times along U
	/// and three along V. Otherwise both use DecalTile with Clamp wrap, placing the decal once at
	/// DecalOffset. The mask shares the decal's scale so the two stay aligned, while its offset is
	/// set separately.
	/// </summary>
	public virtual void UpdateUV()
	{
		UpdateMainOffset();
		if (DecalRepeat == 1)
		{
			base.renderer.materials[0].mainTextureScale = DecalRepeatTile;
			base.renderer.materials[0].mainTextureOffset = DecalRepeatOffset;
			base.renderer.materials[0].SetTextureOffset("_Mask", DecalRepeatMaskOffset);
			base.renderer.materials[0].SetTextureScale("_Mask", DecalRepeatTile);
			if (base.renderer.materials[0].mainTexture != null)
			{
				base.renderer.materials[0].mainTexture.wrapMode = TextureWrapMode.Repeat;
			}
			if (base.renderer.materials[0].GetTexture("_Mask"))
			{
				base.renderer.materials[0].GetTexture("_Mask").wrapMode = TextureWrapMode.Repeat;
			}
			return;
		}
		base.renderer.materials[0].mainTextureScale = DecalTile;
		base.renderer.materials[0].mainTextureOffset = DecalOffset;
		base.renderer.materials[0].SetTextureOffset("_Mask", DecalMaskOffset);
		base.renderer.materials[0].SetTextureScale("_Mask", DecalTile);
		if (base.renderer.materials[0].mainTexture != null)
		{
			base.renderer.materials[0].mainTexture.wrapMode = TextureWrapMode.Clamp;
		}
		if (base.renderer.materials[0].GetTexture("_Mask"))
		{
			base.renderer.materials[0].GetTexture("_Mask").wrapMode = TextureWrapMode.Clamp;
		}
	}

	/// <summary>
	/// Full apply: materials and physics first, then fresh FX and bling instances.
	/// </summary>
	public virtual void UpdateCustomBall()
	{
		UpdateCustomBallNoExtra();
		UpdateFX();
		UpdateBling();
	}

	/// <summary>
	/// Forwards an animation state name to the bling and FX instances, if they exist.
	/// </summary>
	public virtual void Play(string state)
	{
		if (!FXExtras)
		{
			return;
		}
		if (FXExtras.ExtraObjects[1])
		{
			FXExtras.ExtraObjects[1].SendMessage("Play", state, SendMessageOptions.DontRequireReceiver);
		}
		if (FXExtras.ExtraObjects[0])
		{
			FXExtras.ExtraObjects[0].SendMessage("Play", state, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Scales both constrained effects by the same factor.
	/// </summary>
	public virtual void ScaleParticles(float scale)
	{
		ScaleFX(scale);
		ScaleBling(scale);
	}

	/// <summary>
	/// Gives the FX object's constraint this ball as Parent, detaches the object from any transform
	/// parent, and multiplies its scale. From the initial 32, a factor of 0.5 gives 16, and
	/// repeated calls compound.
	/// </summary>
	public virtual void ScaleFX(float scale)
	{
		if (FXPS)
		{
			FXPS.Parent = base.gameObject;
			FXPS.gameObject.transform.parent = null;
			FXPS.gameObject.transform.localScale = FXPS.gameObject.transform.localScale * scale;
		}
	}

	/// <summary>
	/// Bling counterpart of ScaleFX.
	/// </summary>
	public virtual void ScaleBling(float scale)
	{
		if (BlingPS)
		{
			BlingPS.Parent = base.gameObject;
			BlingPS.gameObject.transform.parent = null;
			BlingPS.gameObject.transform.localScale = BlingPS.gameObject.transform.localScale * scale;
		}
	}

	/// <summary>
	/// Runs the constraints' LateUpdate now, so constrained effects reach the ball's position
	/// without waiting for the frame's own late update.
	/// </summary>
	public virtual void ForceUpdate()
	{
		if (FXPS)
		{
			FXPS.LateUpdate();
		}
		if (BlingPS)
		{
			BlingPS.LateUpdate();
		}
	}

	public virtual void DestroyEffects()
	{
	}

	/// <summary>
	/// On the first call for a BallID, writes the current settings so later loads find every key,
	/// then sets BallID + "CustomInit1" so later calls skip the write.
	/// </summary>
	public virtual void DoFirstTimeCheck()
	{
		if (!PlayerPrefs.HasKey(BallID + "CustomInit1"))
		{
			SaveCustomBall();
			PlayerPrefs.SetInt(BallID + "CustomInit1", 1);
		}
	}

	/// <summary>
	/// On each physics step, puts the shared slot image back on a material in slot mode whenever
	/// that material shows something else. This covers loads that finished with no CurrentContext
	/// or with another ball as the context. A decal fix returns before the main check, so both are
	/// restored over two steps. BallIDIndex must be within the six slots.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (DecalResource == 0 && base.renderer && base.renderer.materials.Length > 0 && DecalSlots[BallIDIndex])
		{
			if (base.renderer.materials[0].mainTexture == null || base.renderer.materials[0].mainTexture != DecalSlots[BallIDIndex])
			{
				base.renderer.materials[0].mainTexture = DecalSlots[BallIDIndex];
				return;
			}
		}
		if (MainResource == 0 && base.renderer && base.renderer.materials.Length > 1 && TextureSlots[BallIDIndex] && (base.renderer.materials[1].mainTexture == null || base.renderer.materials[1].mainTexture != TextureSlots[BallIDIndex]))
		{
			base.renderer.materials[1].mainTexture = TextureSlots[BallIDIndex];
		}
	}

	/// <summary>
	/// Writes every setting under BallID keys, storing numbers and colors as text in the format
	/// InitCustomBall parses. It then refreshes the Temp snapshot so ResetCustomBall reverts to the
	/// saved state.
	/// </summary>
	public virtual void SaveCustomBall()
	{
		Debug.Log("Save Ball Settings");
		PlayerPrefs.SetString(BallID + "Name", CustomName);
		PlayerPrefs.SetString(BallID + "Speed", Speed + string.Empty);
		PlayerPrefs.SetString(BallID + "Spin", Spin + string.Empty);
		PlayerPrefs.SetInt(BallID + "MainResource", MainResource);
		PlayerPrefs.SetInt(BallID + "MainRepeat", MainRepeat);
		PlayerPrefs.SetInt(BallID + "DecalRepeat", DecalRepeat);
		PlayerPrefs.SetString(BallID + "MainTex", MainTex);
		PlayerPrefs.SetString(BallID + "MainSpec", RuntimeServices.op_Addition(MainSpec, string.Empty));
		PlayerPrefs.SetString(BallID + "MainReflection", RuntimeServices.op_Addition(MainReflection, string.Empty));
		PlayerPrefs.SetString(BallID + "MainTileX", RuntimeServices.op_Addition(MainTile.x, string.Empty));
		PlayerPrefs.SetString(BallID + "MainTileY", RuntimeServices.op_Addition(MainTile.y, string.Empty));
		PlayerPrefs.SetString(BallID + "MainOffsetX", RuntimeServices.op_Addition(MainOffset.x, string.Empty));
		PlayerPrefs.SetString(BallID + "MainOffsetY", RuntimeServices.op_Addition(MainOffset.y, string.Empty));
		PlayerPrefs.SetString(BallID + "MainColorR", RuntimeServices.op_Addition(MainColor.r, string.Empty));
		PlayerPrefs.SetString(BallID + "MainColorG", RuntimeServices.op_Addition(MainColor.g, string.Empty));
		PlayerPrefs.SetString(BallID + "MainColorB", RuntimeServices.op_Addition(MainColor.b, string.Empty));
		PlayerPrefs.SetString(BallID + "Bling", Bling);
		PlayerPrefs.SetString(BallID + "FX", FX);
		PlayerPrefs.SetString(BallID + "Bouncy", Bouncy + string.Empty);
		PlayerPrefs.SetString(BallID + "Speed", Speed + string.Empty);
		PlayerPrefs.SetString(BallID + "Spin", Spin + string.Empty);
		PlayerPrefs.SetInt(BallID + "DecalResource", DecalResource);
		PlayerPrefs.SetString(BallID + "DecalMask", DecalMask + string.Empty);
		PlayerPrefs.SetString(BallID + "DecalTex", DecalTex + string.Empty);
		PlayerPrefs.SetString(BallID + "DecalSpec", RuntimeServices.op_Addition(DecalSpec, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalAlpha", RuntimeServices.op_Addition(DecalAlpha, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalReflection", RuntimeServices.op_Addition(DecalReflection, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalTileX", RuntimeServices.op_Addition(DecalTile.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalTileY", RuntimeServices.op_Addition(DecalTile.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalOffsetX", RuntimeServices.op_Addition(DecalOffset.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalOffsetY", RuntimeServices.op_Addition(DecalOffset.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalMaskOffsetX", RuntimeServices.op_Addition(DecalMaskOffset.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalMaskOffsetY", RuntimeServices.op_Addition(DecalMaskOffset.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatTileX", RuntimeServices.op_Addition(DecalRepeatTile.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatTileY", RuntimeServices.op_Addition(DecalRepeatTile.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatOffsetX", RuntimeServices.op_Addition(DecalRepeatOffset.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatOffsetY", RuntimeServices.op_Addition(DecalRepeatOffset.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatMaskOffsetX", RuntimeServices.op_Addition(DecalRepeatMaskOffset.x, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalRepeatMaskOffsetY", RuntimeServices.op_Addition(DecalRepeatMaskOffset.y, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalColorR", RuntimeServices.op_Addition(DecalColor.r, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalColorG", RuntimeServices.op_Addition(DecalColor.g, string.Empty));
		PlayerPrefs.SetString(BallID + "DecalColorB", RuntimeServices.op_Addition(DecalColor.b, string.Empty));
		TempCustomName = CustomName;
		TempMainTex = MainTex;
		TempMainResource = MainResource;
		TempMainRepeat = MainRepeat;
		TempMainSpec = MainSpec;
		TempMainReflection = MainReflection;
		TempMainTile = MainTile;
		TempMainOffset = MainOffset;
		TempMainColor = MainColor;
		TempDecalResource = DecalResource;
		TempDecalMask = DecalMask;
		TempDecalTex = DecalTex;
		TempDecalRepeat = DecalRepeat;
		TempDecalSpec = DecalSpec;
		TempDecalAlpha = DecalAlpha;
		TempDecalReflection = DecalReflection;
		TempDecalTile = DecalTile;
		TempDecalOffset = DecalOffset;
		TempDecalMaskOffset = DecalMaskOffset;
		TempDecalRepeatTile = DecalRepeatTile;
		TempDecalRepeatOffset = DecalRepeatOffset;
		TempDecalRepeatMaskOffset = DecalRepeatMaskOffset;
		TempDecalColor = DecalColor;
		TempSpeed = Speed;
		TempSpin = Spin;
		TempBouncy = Bouncy;
		TempBling = Bling;
		TempFX = FX;
	}

	/// <summary>
	/// Restores every setting from the Temp snapshot. It only sets fields, so the renderer changes
	/// only when an update method such as UpdateCustomBall runs next.
	/// </summary>
	public virtual void ResetCustomBall()
	{
		CustomName = TempCustomName;
		MainTex = TempMainTex;
		MainRepeat = TempMainRepeat;
		MainResource = TempMainResource;
		MainSpec = TempMainSpec;
		MainReflection = TempMainReflection;
		MainTile = TempMainTile;
		MainOffset = TempMainOffset;
		MainColor = TempMainColor;
		DecalResource = TempDecalResource;
		DecalMask = TempDecalMask;
		DecalTex = TempDecalTex;
		DecalRepeat = TempDecalRepeat;
		DecalSpec = TempDecalSpec;
		DecalAlpha = TempDecalAlpha;
		DecalReflection = TempDecalReflection;
		DecalTile = TempDecalTile;
		DecalOffset = TempDecalOffset;
		DecalMaskOffset = TempDecalMaskOffset;
		DecalRepeatTile = TempDecalRepeatTile;
		DecalRepeatOffset = TempDecalRepeatOffset;
		DecalRepeatMaskOffset = TempDecalRepeatMaskOffset;
		DecalColor = TempDecalColor;
		Speed = TempSpeed;
		Spin = TempSpin;
		Bouncy = TempBouncy;
		Bling = TempBling;
		FX = TempFX;
	}

	public virtual void Main()
	{
	}
}
