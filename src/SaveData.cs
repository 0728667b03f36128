using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
    public int towerDamageLevel = 1;
    public int towerArmorLevel = 1;
    public int hospitalLevel = 1;
    public int hospitalHeal;

    public int curPopupADCount;
    public int pistolitIndex;

    // Ids of PlayerData.SoliderNames the player owns.
    public List<int> solidierIcons = new List<int> { 1, 2, 3 };

    public bool trickSpecialTutorialTalk2;

    // Set whenever a value above changes.
    public bool dataChanged;
}
