/*
 * Fills one carousel item with a food name and its sprite. A sprite cached under the image name is
 * reused; otherwise the texture is loaded from the target's '_image' bundle and the new sprite is
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;
namespace NORTERIX
{
public class UI_Control_ScrollFlow_Item : MonoBehaviour
{
    public void SetData(string food, string texture)
    {
        name = food;
        transform.Find("Name").GetComponent<Text>().text = food;
        Image image = GetComponent<Image>();
        if (UISystem.Instance.foodSpriteMap.ContainsKey(texture))
        {
            image.sprite = UISystem.Instance.foodSpriteMap[texture];
            return;
        }
        string prefix = CloudRecoEventHandler.Instance.currentMetadata.prefix;
        ResourceSystem.Instance.LoadLocalAssetSync<Texture2D>(prefix + "_image", texture, delegate (Texture2D t)
        {
            // The sprite covers the whole texture, with its pivot (0,0) at the bottom-left corner.
            image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0));
            UISystem.Instance.foodSpriteMap[t.name] = image.sprite;
        });
    }
}
}
