/*
 * Applies player skins, where each entry pairs a material (with hand and armor offsets), a model
 * scale and an animator. ChangeSkin applies all of these and records the choice in skinIndex.
 * HandlePlayerController, which also runs on every OnItemUse event, shows only the chosen skin's
 * animator and hands it to the weapon controller. At start, the offsets of the highest-level skin
 * are applied, but only when every skin is unlocked.
 */
using System.Linq;
using UnityEngine;

public partial class SkinSelector : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;
    [SerializeField] private PlayerWeaponController playerWeaponController;
    [SerializeField] private MirrorTransform gunPointMirror, jackHammerMirror, armorMirrorPoint;
    [SerializeField] private SkinInfo[] skinInfos;
    
    private int skinIndex;

    #region Base Methods
    private void Start()
    {
        var unlocked = PlayerPrefConstant.Skins;

        SkinMaterial maxSkin = null;

        // Unlocking is judged by count alone: the stored skins array must be the same length as
        // skinInfos. Start changes only the offsets and the current feature, not the material,
        // scale or skinIndex.
        if (unlocked.Length == skinInfos.Length)
        {
            maxSkin = skinInfos
                .OrderByDescending(info => info.SkinMat.ModelFeature.Level)
                .First()
                .SkinMat;
        }

        if (maxSkin == null) return;

        var feature = maxSkin.ModelFeature;

        PlayerPrefConstant.CurrentSkinFeature = feature;

        gunPointMirror.transform.localPosition = new Vector3(feature.HandPos.x, gunPointMirror.transform.localPosition.y, 0f);
        jackHammerMirror.transform.localPosition = new Vector3(feature.HandPos.x, jackHammerMirror.transform.localPosition.y, 0f);
        armorMirrorPoint.transform.localPosition = new Vector3(feature.ArmorXPos, 0f, 0f);
        playerWeaponController.SetLocalMuzzlePos(new Vector3(feature.HandPos.x, 0f, -5f));
    }
    
    private void OnEnable() => EventsController.OnItemUse += HandlePlayerController;
    private void OnDisable() => EventsController.OnItemUse -= HandlePlayerController;
    #endregion

    public void ChangeSkin(int id)
    {
        // Ids past the last entry are ignored, which leaves the current skin and skinIndex
        // unchanged.
        if (skinInfos.Length - 1 < id) return;
        skinIndex = id;
        
        var info = skinInfos[id];
        var mat = info.SkinMat;
        var feature = mat.ModelFeature;
        var dim = info.ModelDimension;
        
        PlayerPrefConstant.CurrentSkinFeature = feature;

        var skin = GetComponent<PlayerSkin>();
        skin.ForceAssignMaterial(mat);

        // The gun point and jackhammer mirrors take the skin's hand x but keep their own y, and
        // the muzzle sits at the hand x with a fixed z of -5.
        gunPointMirror.transform.localPosition = new Vector3(feature.HandPos.x, gunPointMirror.transform.localPosition.y, 0f);
        jackHammerMirror.transform.localPosition = new Vector3(feature.HandPos.x, jackHammerMirror.transform.localPosition.y, 0f);
        armorMirrorPoint.transform.localPosition = new Vector3(feature.ArmorXPos, 0f, 0f);
        playerWeaponController.SetLocalMuzzlePos(new Vector3(feature.HandPos.x, 0f, -5f));

        var localScale = dim;
        transform.localScale = localScale;

        playerController.ResetGunLine();
        
        HandlePlayerController();
    }

    // Hands the current skin's animator to the player and its weapon, and shows only that skin.
    private void HandlePlayerController()
    {
        // skinIndex stays 0 until ChangeSkin runs, so item-use events before then activate the
        // first entry.
        if (skinInfos.Length == 0) return;

        var info = skinInfos[skinIndex];

        for (int i = 0; i < skinInfos.Length; i++)
        {
            if (skinInfos[i].animator != null)
                skinInfos[i].animator.gameObject.SetActive(i == skinIndex);
        }

        // Unlike the loop above, this line needs the chosen entry's animator to be set and to
        // carry a SkinChanger.
        info.animator.GetComponent<SkinChanger>().SetThisSkin();
        playerWeaponController.animator = info.animator;
    }
}
