using UnityEngine;

/// <summary>
/// Keeps one fog cell per world unit over a 1050 x 450 grid. The mesh spans 0..width and 0..height
/// in world units, so cell (x, y) is also texture pixel (x, y).
/// </summary>
public class FogOfWar : MonoBehaviour
{
    /// <summary>
    /// The visibility maps. Each index keeps track if the tile at the given pos is seen/unseen.
    /// We use a single array rather than a Dictionary of strings or a 2D array of ints
    /// to remain performant.
    /// </summary>
    private FogState[] _fog;

    public Texture2D FogTexture;

    public Material Material;

    private readonly int _height = 450;

    private readonly int _width = 1050;

  
    private void Start()
    {
        // Every cell starts Unseen. UpdateTexture never writes Unseen cells, so they keep whatever
        // the texture had at creation.
        _fog = new FogState[_width * _height];
        for (var i = 0; i < _width * _height; ++i)
        {
            _fog[i] = FogState.Unseen;
        }

        CreateDefaultTexture();
        CreateMesh();
    }

    private void Update()
    {
        UpdateFog();
        UpdateTexture();
    }

    /// <summary>
    /// Update the fog.
    /// </summary>
    private void UpdateFog()
    {
        // First, set all tiles that are visible to just seen
        for (var i = 0; i < _width * _height; ++i)
            switch (_fog[i])
            {
                // Last frame's visible cells drop to Seen before players re-mark theirs. Cells a
                // player has left stay half dimmed instead of going clear or fully dark.
                case FogState.Active:
                    _fog[i] = FogState.Seen;
                    break;
            }

        // Then uncover area around the player
        var players = GameObject.FindGameObjectsWithTag("Player");
        Debug.Log("players.Length> " + players.Length);
        for (var k = 0; k < players.Length; k++)
        {
            var position = players[k].transform.position;
            // The cast truncates toward zero. For example, position (3.7, 2.2) gives cell (3, 2),
            // which is index 3 + 2 * 1050 = 2103.
            var gridX = (int)position.x;
            var gridY = (int)position.y;
            if (gridX >= 0 && gridX < _width && gridY >= 0 && gridY < _height)
                _fog[gridX + gridY * _width] = FogState.Active;
            // This is a disc test against 64. Offset (4, 6) gives 16 + 36 = 52 and is uncovered,
            // while (6, 6) gives 72 and stays as it was.
            var radius = 8;
            var radiusSquared = radius * radius;
            // i steps rows (y) and j steps columns (x), matching the row-major index below.
            for (var i = -radius; i <= radius; ++i)
            {
                var distanceSquaredX = i * i;
                for (var j = -radius; j <= radius; ++j)
                    // Cells past an edge of the grid are skipped, not wrapped into the next row.
                    if (j * j + distanceSquaredX <= radiusSquared && gridX + j >= 0 && gridX + j < _width && gridY + i >= 0 && gridY + i < _height)
                        _fog[gridX + j + (gridY + i) * _width] = FogState.Active;
            }
        }
    }

    /// <summary>
    /// Update the texture based on the state of _fog.
    /// </summary>
    private void UpdateTexture()
    {
        // Visible cells are fully transparent and seen cells are half-alpha black.
        var visibleColor = new Color(0, 0, 0, 0);
        var seenColor = new Color(0, 0, 0, 0.5f);
        for (var i = 0; i < _height; ++i)
        {
            // Row-major layout where index = y * width + x. This must match the indexing in
            // UpdateFog.
            var rowIndex = i * _width;
            for (var j = 0; j < _width; ++j)
            {
                var index = rowIndex + j;
                switch (_fog[index])
                {
                    case FogState.Active:
                        FogTexture.SetPixel(j, i, visibleColor);
                        break;
                    case FogState.Seen:
                        FogTexture.SetPixel(j, i, seenColor);
                        break;
                }
            }
        }

        // SetPixel only edits the CPU copy. Without Apply, none of this frame's changes reach the
        // GPU.
        FogTexture.Apply();
    }
    /// <summary>
    /// Instantiate the fog texture.
    /// The whole fog is filled with black pixels.
    /// </summary>
    private void CreateDefaultTexture()
    {
        FogTexture = new Texture2D(_width, _height, TextureFormat.ARGB32, false, false);
        var blackColor = new Color(0, 0, 0, 1);
        // A new texture's pixels are undefined, so every one is painted black here.
        for (var i = 0; i < _width; ++i)
            for (var j = 0; j < _height; ++j)
            {
                FogTexture.SetPixel(i, j, blackColor);
            }
        // The material gets the texture before CreateMesh assigns it to the renderer.
        Material.mainTexture = FogTexture;
    }

    /// <summary>
    /// Build a mesh and attach it to this game object.
    /// The mesh is a plane mapped with the texture representing the fog.
    /// </summary>
    private void CreateMesh()
    {
        var meshFilter = gameObject.AddComponent<MeshFilter>();
        var renderer = gameObject.AddComponent<MeshRenderer>();
        renderer.sortingLayerName = "Fog";
        var mesh = new Mesh();
        var vertices = new Vector3[4];
        var uv = new Vector2[4];
        var triangles = new int[6];
        for (var i = 0; i < 4; ++i)
        {
            // Bit 0 of i picks x and i / 2 picks y, so 0=(0,0), 1=(w,0), 2=(0,h), 3=(w,h). The UVs
            // follow the same corners.
            vertices[i].x = i % 2 != 0 ? _width : 0;
            vertices[i].y = i / 2 != 0 ? _height : 0;
            uv[i].x = i % 2 != 0 ? 1 : 0;
            uv[i].y = i / 2 != 0 ? 1 : 0;
        }
        // Two triangles, 0-1-2 and 2-1-3, share the 1-2 diagonal. Their winding decides which face
        // is drawn.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 3;
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;
        renderer.material = Material;
    }
}  
