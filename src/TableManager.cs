using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the table managers, reached through SingletonTable&lt;TManager&gt;.Instance. On first use it
/// loads the text asset "Table/" + TableName(): tab-separated, a header row of field names, then one
/// row a line. Each row's public fields are set by the header names (columns naming no field are
/// skipped, empty cells keep the default) and converted to the field's type.
/// </summary>
public abstract class TableManager<TItem, TManager> where TItem : class, ITableItem, new() where TManager : TableManager<TItem, TManager>
{
    private TItem[] m_items;
    private Dictionary<int, TItem> m_itemMap;

    public abstract string TableName();

    /// <summary>
    /// The row with this key, or null. Where rows share a key the first in file order is returned.
    /// </summary>
    public TItem GetItem(int key)
    {
        Load();
        TItem item;
        m_itemMap.TryGetValue(key, out item);
        return item;
    }

    /// <summary>
    /// Every row in file order; the same array each call.
    /// </summary>
    public TItem[] GetAllItem()
    {
        Load();
        return m_items;
    }

    private void Load()
    {
        if (m_items != null)
            return;
        List<TItem> items = new List<TItem>();
        m_itemMap = new Dictionary<int, TItem>();
        TextAsset asset = Resources.Load<TextAsset>("Table/" + TableName());
        if (asset == null)
            Debug.LogError("table not found: Table/" + TableName());
        else
        {
            string[] lines = asset.text.Replace("\r", "").Split('\n');
            string[] header = lines[0].Split('\t');
            FieldInfo[] fields = new FieldInfo[header.Length];
            for (int i = 0; i < header.Length; i++)
                fields[i] = typeof(TItem).GetField(header[i].Trim(), BindingFlags.Public | BindingFlags.Instance);
            for (int l = 1; l < lines.Length; l++)
            {
                if (lines[l].Trim().Length == 0)
                    continue;
                string[] cells = lines[l].Split('\t');
                TItem item = new TItem();
                for (int i = 0; i < cells.Length && i < fields.Length; i++)
                {
                    if (fields[i] == null || cells[i].Length == 0)
                        continue;
                    Type type = fields[i].FieldType;
                    fields[i].SetValue(item, type == typeof(string) ? cells[i] : Convert.ChangeType(cells[i].Trim(), type, CultureInfo.InvariantCulture));
                }
                items.Add(item);
                m_itemMap.TryAdd(item.Key(), item);
            }
        }
        m_items = items.ToArray();
    }
}
