using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items cloned from a template.
/// </summary>
public class UIItemGrid : MonoBehaviour
{
    public GameObject Template;
    private readonly List<GameObject> _items = new List<GameObject>();

    /// <summary>Shows count items, cloning more from the template as needed.</summary>
    public void SetCount(int count)
    {
        while (_items.Count < count)
        {
            GameObject item = Instantiate(Template);
            item.name = "item" + _items.Count;
            item.transform.parent = transform;
            item.transform.localPosition = new Vector3(0, -40 * _items.Count, 0);
            _items.Add(item);
        }
        for (int i = 0; i < _items.Count; ++i)
            _items[i].SetActiveRecursively(i < count);
    }

    public GameObject GetItem(int index)
    {
        return _items[index];
    }
}
