using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
namespace NORTERIX
{
/// <summary>
/// The food carousel: one item a food, the centred one at x 0; a drag moves it by whole items.
/// </summary>
public class UI_Control_ScrollFlow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject itemTemplate;
    public float itemWidth = 300;
    public event System.Action<UI_Control_ScrollFlow_Item> MoveEnd;

    List<UI_Control_ScrollFlow_Item> items = new List<UI_Control_ScrollFlow_Item>();
    int count;
    int current;
    float dragX;

    /// <summary>
    /// Centres the food of that name, or the first.
    /// </summary>
    public void Refresh(Dictionary<string, string> list, string name)
    {
        count = 0;
        current = 0;
        foreach (KeyValuePair<string, string> food in list)
        {
            if (count == items.Count)
            {
                GameObject go = Instantiate(itemTemplate);
                go.transform.parent = transform;
                items.Add(go.GetComponent<UI_Control_ScrollFlow_Item>());
            }
            items[count].gameObject.SetActive(true);
            items[count].SetData(food.Key, food.Value);
            if (food.Key == name)
            {
                current = count;
            }
            count++;
        }
        for (int i = count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        Place();
    }

    void Place()
    {
        for (int i = 0; i < count; i++)
        {
            items[i].transform.localPosition = new Vector3((i - current) * itemWidth, 0, 0);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragX = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragX += eventData.delta.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (count == 0)
        {
            return;
        }
        // Dragging left brings the next food to the centre; it stops at both ends.
        current = Mathf.Clamp(current - Mathf.RoundToInt(dragX / itemWidth), 0, count - 1);
        Place();
        if (MoveEnd != null)
        {
            MoveEnd(items[current]);
        }
    }
}
}
