/*
 * Independent static helpers for hierarchy lookups, sprite textures, hex colours, a connectivity
 * check, anchor-based UI sizes, language, PNG saving and terrain splat maps; they share no state
 * and need no call order.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SFun
{

	public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
	{
		// Includes inactive objects and the starting object itself; the first name match in that
		// order is returned.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
		return null;
	}

	public static GameObject getParentGameObject(GameObject fromGameObject, int count)
	{
		Transform findParent = fromGameObject.transform.parent;
		// A count of 0 returns the direct parent; each extra count climbs one more level.
		for (int i=0; i<count; i++)findParent = findParent.transform.parent;
		return findParent.gameObject;
	}

	public static Texture2D textureFromSprite(Sprite sprite)
	{
		// Only width is compared; a sprite cut from a wider atlas gets a new texture of its rect,
		// otherwise the sprite's shared texture itself is returned.
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newText = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
			                                             (int)sprite.textureRect.y, 
			                                             (int)sprite.textureRect.width, 
			                                             (int)sprite.textureRect.height );
			newText.SetPixels(newColors);
			newText.Apply();
			return newText;
		} else
			return sprite.texture;
	}

	public static  string ColorToHex(Color32 color)
	{
		// Six hex digits with no alpha, e.g. (255,128,0) gives "FF8000".
		string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString ("X2");
		return hex;
	}
	
	public static  Color HexToColor(string hex)
	{
		// Needs eight hex digits, RRGGBBAA, because alpha is read from characters 6 and 7.
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r,g,b,a);
	}

    public static IEnumerator checkInternetConnection(Action<bool> action)
    {
        // A coroutine: it waits for the request and reports false if it ended with any error.
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

	public static void moveInHierarchy(int delta, GameObject go){
		int current = go.transform.GetSiblingIndex();
		// E.g. sibling index 2 with delta -1 moves the object to index 1.
		go.transform.SetSiblingIndex(current + delta);
	}

	public static Vector2 getSizeGameObject(GameObject go){
		// Uses only the anchor span and ignores offsets; e.g. anchors 0.25..0.75 on a 1080-wide
		// screen give 540.
		float sizeX = Screen.width * (go.GetComponent<RectTransform>().anchorMax.x - go.GetComponent<RectTransform>().anchorMin.x);
		float sizeY = Screen.height * (go.GetComponent<RectTransform>().anchorMax.y - go.GetComponent<RectTransform>().anchorMin.y);
		return new Vector2(sizeX, sizeY);
	}

	public static Vector2 getSizeGameObjectChild(GameObject goParent, GameObject goChild){
		// The child's anchor span is scaled by the parent's, so the parent's anchors are taken as
		// relative to the screen.
		float sizeX = Screen.width * (goChild.GetComponent<RectTransform>().anchorMax.x - goChild.GetComponent<RectTransform>().anchorMin.x) *
			(goParent.GetComponent<RectTransform>().anchorMax.x - goParent.GetComponent<RectTransform>().anchorMin.x);
		float sizeY = Screen.height * (goChild.GetComponent<RectTransform>().anchorMax.y - goChild.GetComponent<RectTransform>().anchorMin.y) *
			(goParent.GetComponent<RectTransform>().anchorMax.y - goParent.GetComponent<RectTransform>().anchorMin.y);
		return new Vector2(sizeX, sizeY);
	}

	public static string systemLangShort()
	{
		// Any language other than Russian falls back to "en".
		if(Application.systemLanguage.ToString().Equals("Russian")){
			return "ru";
		}
		return "en";
	}

		public static void SaveTextureToFile(Texture2D texture, string fileName) 
	{
		byte[] _bytes =texture.EncodeToPNG();
		// Outside Android the path is relative to the working directory; on Android it goes under
		// persistentDataPath; ".png" is appended in both cases.
		if(Application.platform != RuntimePlatform.Android){
			System.IO.File.WriteAllBytes(fileName + ".png", _bytes);
		} else {
			Debug.Log("Android save file. path = " + Application.persistentDataPath + "/" + fileName + ".png");
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + fileName + ".png", _bytes);
		}
	}
	
	


	public static	void	UpdateTerrainTexture(TerrainData terrainData, int textureNumberFrom, int textureNumberTo)
	{
		float[,,] splatmapData = terrainData.GetAlphamaps(	0, 
		                                                  0, 
		                                                  terrainData.alphamapWidth, 
		                                                  terrainData.alphamapHeight);
		
		// Splat map difference iteration
		for(int px = 0; px < terrainData.alphamapWidth; px++)
		for(int py = 0; py < terrainData.alphamapHeight; py++)
		{
			// The target layer keeps the larger of the two weights and the source is zeroed, over
			// the whole map.
			splatmapData[px,py,textureNumberTo] = Mathf.Max(splatmapData[px,py,textureNumberFrom], splatmapData[px,py,textureNumberTo]);
			splatmapData[px,py,textureNumberFrom] = 0f;
		}
		
		terrainData.SetAlphamaps(0, 0, splatmapData);
	}
	
	
	
	
	//	Terrain data iteration
	public static void		LoadTerrain( TerrainData	terrain_data, int	texture_level)
	{
		// The chosen layer gets full weight everywhere and all others zero; a level outside the
		// layer count leaves every layer at zero.
		float[,,] splatmap_data = terrain_data.GetAlphamaps(0, 0, terrain_data.alphamapWidth, terrain_data.alphamapHeight);
		for(int px = 0; px < terrain_data.alphamapWidth; px++)
		for(int py = 0; py < terrain_data.alphamapHeight; py++)
		for(int layers = 0; layers < terrain_data.alphamapLayers; layers++)
		{
			if(layers == texture_level) splatmap_data[px,py,layers] = 1.0f;
			else splatmap_data[px,py,layers] = 0.0f;
		}
		terrain_data.SetAlphamaps(0, 0, splatmap_data);
	}


}
