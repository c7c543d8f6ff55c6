#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

#if UNITY_EDITOR
[InitializeOnLoad]
#endif
public class FHierarchyIcons 
{
	#region hierarchy
	static FHierarchyIcons() 
	{
#if UNITY_EDITOR
		EditorApplication.hierarchyWindowItemOnGUI += EvaluateIcons; 
#endif
	}
 
	private static void EvaluateIcons(int instanceId, Rect selectionRect) 
	{
	}

	static void DrawIcon(string texName, Rect rect) 
	{
#if UNITY_EDITOR
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(rect.x + rect.width -20 , rect.y + 2, 16, 16), GetTex(texName));
#endif
	}

	static Texture2D GetTex(string name) 
	{
#if UNITY_EDITOR
		return EditorGUIUtility.Load("FHierarchyIcons/Textures/" + name + ".png") as Texture2D;
#else
		return null;
#endif
	}
	#endregion
}
