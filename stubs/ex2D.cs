// Stand-in for the ex2D sprite component (not ex2D itself): a sprite shows one name of its atlas.
using UnityEngine;

public class exAtlas : Object
{
	public string[] spriteNames = new string[0];

	/// <summary>-1 where the atlas has no sprite of that name.</summary>
	public int GetIndexByName(string spriteName)
	{
		return System.Array.IndexOf(spriteNames, spriteName);
	}
}

public class exSprite : MonoBehaviour
{
	public exAtlas atlas;
	public int index;

	public void SetSprite(exAtlas atlas, int index)
	{
		this.atlas = atlas;
		this.index = index;
	}
}
