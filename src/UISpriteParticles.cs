using UnityEngine;

/// <summary>
/// Spawns particles that match a UISprite
/// </summary>
public class UISpriteParticles : MonoBehaviour {

    public UISprite sprite;
    public ParticleSystem particles;

	// Use this for initialization
	void Start()
    {
        UIAtlas.Sprite atlasSprite = sprite.GetAtlasSprite();
        // The cast yields null for a texture that is not a Texture2D, and GetPixel needs a
        // readable texture.
        Texture2D tex = sprite.atlas.texture as Texture2D;

        SpawnParticles(atlasSprite, tex);
	}

    private void SpawnParticles(UIAtlas.Sprite atlasSprite, Texture2D tex)
    {
        int count = 0;
        Rect outer = atlasSprite.outer;
        int xMin = Mathf.RoundToInt(outer.xMin);
        int yMin = tex.height - Mathf.RoundToInt(outer.yMax);
        int width = Mathf.RoundToInt(outer.width);
        int height = Mathf.RoundToInt(outer.height);
        // One particle is emitted per non-transparent texel, offset by one world unit per texel
        // from the emitter; a 512x512 sprite can emit up to 262144 particles.
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color pixColor = tex.GetPixel(xMin + x, yMin + y);
                if (pixColor.a > 0f)
                {
                    Vector3 spawnPos = new Vector3(particles.transform.position.x + x, particles.transform.position.y + y, particles.transform.position.z);
                    particles.Emit(spawnPos, Vector3.zero, particles.startSize, particles.startLifetime, pixColor);
                    count++;
                }
            }
        }
        Debug.LogError("spawned " + count + " particles");
    }
}
