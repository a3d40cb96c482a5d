using SimpleJSON;
using UnityEngine;

/// <summary>
/// The breed config, per breed: star, rank and the breed of its lambs, read once from
/// Resources/SheepConfig.
/// </summary>
public class ShephardConfig
{
    private static JSONNode _sheepCfg;

    public static JSONNode SheepCfg
    {
        get
        {
            if (_sheepCfg == null)
            {
                _sheepCfg = JSONNode.Parse((Resources.Load("SheepConfig") as TextAsset).text);
            }
            return _sheepCfg;
        }
    }
}
