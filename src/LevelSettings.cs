/*
 * Holds inspector-set scene settings such as skybox, lighting, shader names, layer masks and
 * reflection lanes. It logs the active quality level on Awake and can move a whole object
 * hierarchy onto one layer. Only Awake and SetLayerRecursively act on anything here; the other
 * fields are plain data.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelSettings : MonoBehaviour
{
    public Material Skybox;
    public Cubemap UserMap;
    public Texture2D SphereMap;
    public int OpenFeintID;
    public string GameCenterID;
    public string[] Commentators;
    public Color AmbientLight;
    public Texture RewardTexture;
    public Material[] ChangeToVertexLit;
    public string[] HighShader;
    public string[] LowShader;
    public Light[] MakeVertexLit;
    public LayerMask LitMask;
    public LayerMask HighMask;
    public LayerMask MedMask;
    public LayerMask LowMask;
    public MirrorReflection[] ReflectionsLanes;
    public Color SpecColor;
    public Color MainColor;
    public GameObject PlayerCam;

    /// <summary>
    /// These defaults apply only until the inspector's serialized values replace them.
    /// </summary>
    public LevelSettings()
    {
        AmbientLight = Color.gray;
        SpecColor = Color.black;
        MainColor = Color.gray;
    }

    public virtual void Awake()
    {
        string[] names = QualitySettings.names;
        // The current quality level is an index into QualitySettings.names, so names[i] is the
        // readable name of that level.
        int i = QualitySettings.GetQualityLevel();
        string qname = names[i];
        Debug.Log("Quality Level " + qname);
    }

    /// <summary>
    /// Depth-first: the object's own layer is set first, then the method recurses into each child,
    /// so every descendant ends up on newLayer.
    /// </summary>
    public virtual void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if(!(current is Transform))
            	current = RuntimeServices.Coerce(current, typeof(Transform));
            // The child is coerced to Transform before recursing, so the recursive call always
            // receives its GameObject.
            Transform child = (Transform) current;
            SetLayerRecursively(child.gameObject, newLayer);
            UnityRuntimeServices.Update(enumerator, child);
        }
    }
}
