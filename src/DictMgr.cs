using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Util;

public class DictMgr : Singleton<DictMgr>
{
    // Each loaded .csv has a header line, then rows whose first cell is the item id; a row goes to
    // table (first digit of the id) as header -> cell.
    public void LoadCSVData()
    {
        Dictionary<int, Dictionary<int, object>> allFileData = FileDataManager.Instance.m_DictAllFileData;
        foreach (KeyValuePair<string, string> file in AssetLoadManager.Instance.m_DictFileData.Where(f => f.Key.EndsWith(".csv")))
        {
            string[] lines = file.Value.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string[] header = lines[0].Split(',');
            foreach (string[] cells in lines.Skip(1).Select(line => line.Split(',')))
            {
                int table = cells[0][0] - '0';
                allFileData.TryAdd(table, new Dictionary<int, object>());
                allFileData[table][int.Parse(cells[0])] = header.Zip(cells).ToDictionary(cell => cell.First, cell => cell.Second);
            }
        }
    }
}
