/*
 * Builds a solid plantColor square texture of plantWidth by plantHeight pixels at start, wraps it
 * in a center-pivoted sprite on a child object named "plant", and moves that child to the mouse's
 * world position every frame.
 */
using UnityEngine;

public class DynamicMouseFollower : MonoBehaviour
{
    [SerializeField]
    private int plantWidth = 64;
    [SerializeField]
    private int plantHeight = 64;
    [SerializeField]
    private Color plantColor = Color.green;

    private Texture2D plantTexture;
    private Sprite plantSprite;
    private GameObject plantInstance;

    void Start()
    {
        plantTexture = new Texture2D(plantWidth, plantHeight, TextureFormat.RGBA32, false);
        for (int x = 0; x < plantWidth; x++)
        {
            for (int y = 0; y < plantHeight; y++)
            {
                plantTexture.SetPixel(x, y, plantColor);
            }
        }
        plantTexture.Apply();

        // Sprite.Create without a pixels-per-unit argument uses 100, so the default 64 by 64
        // texture shows as 0.64 world units square.
        plantSprite = Sprite.Create(
            plantTexture,
            new Rect(0, 0, plantWidth, plantHeight),
            new Vector2(0.5f, 0.5f)
        );

        plantInstance = new GameObject("plant");
        plantInstance.transform.SetParent(this.transform, false);
        plantInstance.AddComponent<SpriteRenderer>().sprite = plantSprite;
    }

    void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0; // 确保 z 轴的值不会影响 transform.position
        plantInstance.transform.position = mousePosition;
    }
}
