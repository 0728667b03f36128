/*
 * Popup for choosing the hero skin. Opening it records the stored skin index and labels the
 * buttons of owned skins. SelectSkin copies the chosen skin's materials onto the player and mini
 * models and stores the index; an unowned skin leads to a purchase confirmation. Closing the popup
 * plays the hero change transition when the stored index differs from the one seen at open, and
 * DoUpgrade marks a skin owned after a rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using _Project.Scripts.Data;

namespace _Project.Scripts.UI {

    public class SkinSelectPopup : IPopup
    {
        [SerializeField] private Sprite selected, deselected;
        [SerializeField] Button[] buttons;
        [SerializeField] ShopUI shop;
        public static readonly string HeroSkin = "HeroSkin";
		int lastSkin;

        #region overrides
		
        public override void Awake()
        {
            base.Awake();
        }
		
        public override void Start()
        {
            base.Start();
        }
		
        IEnumerator CheckForGDPR()
        {
            yield break;
        }
		
        public override void OnPopupOpen()
        {
            base.OnPopupOpen();
            // Kept so OnPopupClose can tell whether the stored skin changed while the popup was
            // open.
            lastSkin = PlayerPrefs.GetInt (HeroSkin, 0);
			
            //open the menu and check for which skin is bought.
            for (int i = 0; i < buttons.Length; i++)
            {
                bool owned = Save.Load("HeroSkin" + i + "Owned", false);

                Text priceText = buttons[i].GetComponentInChildren<Text>();
                Image img = buttons[i].GetComponentInChildren<Transform>().Find("Icon").GetComponent<Image>();

                // Buttons of unowned skins keep whatever label they already show.
                if (owned)
                {
                    int selectedHero = PlayerPrefs.GetInt(HeroSkin, 0);
                    if (i == selectedHero)
                    {
                        priceText.text = "Selected";
                    }
                    else
                    {
                        priceText.text = "Select";
                    }
                }
            }
        }
		
        public void SelectSkin(int id)
        {
			string name = "SkinOption " + id.ToString();
			int selectedHero = PlayerPrefs.GetInt(HeroSkin, 0);


			// Scene objects are found by name, so the option for id 2 must be named SkinOption 2.
			GameObject selectedSkin = GameObject.Find (name);
			GameObject playerSkin = GameObject.Find ("Player_Skin");



			if (selectedSkin != null && playerSkin != null) 
			{

				Renderer skinRenderer = selectedSkin.GetComponent<Renderer>();
				Renderer playerSkinRenderer = playerSkin.GetComponent<Renderer> ();

				playerSkinRenderer.material = skinRenderer.material;
				PlayerPrefs.SetInt(HeroSkin, id);




			}

			string smallSkinName = "Small_" + id.ToString();
			GameObject selectSmalSkin = GameObject.Find(smallSkinName);
			// Stored whether or not the skin is owned, so the confirmation below receives this id
			// and OnPopupClose sees a change.
			PlayerPrefs.SetInt(HeroSkin, id);
			GameObject miniSkin = GameObject.FindWithTag("miniSkin2");
			if (selectSmalSkin != null && miniSkin != null)
			{
				
				Renderer smallSkinRenderer = selectSmalSkin.GetComponent<Renderer>();
				Renderer miniSkinRenderer = miniSkin.GetComponent<Renderer>();
				miniSkinRenderer.material = smallSkinRenderer.material;
			

			}


            //if the skin is bought
            //save the player selected skin int to save file.
            if(Save.Load("HeroSkin"+id+"Owned",false))
            {
				
                //select the player's skin as this one
                //store as integer
                PlayerPrefs.SetInt(HeroSkin, id);
            }
            else
            {
                // Plays a sound, then opens the purchase confirmation for the stored skin through
                // the base coroutine helper, passing 1.5.
                SoundSystem.Instance().PlayWakeUpSound(0.5f);
                base.StartCoroutine(base.WaitThenExexuteFunc(() =>
                 {
                     Popup_Manager.instance.ShowPopup("PurchaseConfirmation", objectParams: PlayerPrefs.GetInt(HeroSkin, 0));
                 }, 1.5f));
            }
        }
		
        public override void OnPopupClose()
        {
            // Any stored change, including a preview of an unowned skin, triggers the transition.
            if(PlayerPrefs.GetInt(HeroSkin, 0)!= lastSkin)
                shop.PlayerHero.ChangeHeroWithTransition(true);
            base.OnPopupClose();
        }
		
        ///<summary>
        ///Purchase confirmation Callback .
        /// </summary>
        public override void DoUpgrade(int index)
        {
            // Unlocked by a rewarded video, as the shop unlocks its items.
            Ads.ShowVideo(() =>
            {
                // Ownership is written as 1 under the key HeroSkin followed by the index and
                // Owned; the button then reads Select.
                PlayerPrefs.SetInt("HeroSkin" + index + "Owned", 1);
                buttons[index].GetComponentInChildren<Text>().text = "Select";
            }, null, HeroSkin + index);
        }

        #endregion
    }
}
