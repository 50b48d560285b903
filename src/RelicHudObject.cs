using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The relics' art: a grey icon for a relic not yet active, and a model shown in the character shop once it is.
/// </summary>
public class RelicHudObject : MonoBehaviour
{
    public static RelicHudObject _this;

    [System.Serializable]
    public class RelicHud
    {
        public Sprite _iconGray;
        public GameObject _model;
    }

    public List<RelicHud> _listRelic;

    void Awake()
    {
        _this = this;
    }

    public void InitRelicHudCharacterShop(int idRelic)
    {
        for (int i = 0; i < _listRelic.Count; i++)
        {
            _listRelic[i]._model.SetActive(i == idRelic);
        }
    }
}
