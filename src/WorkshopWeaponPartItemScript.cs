/*
 * Shows one weapon part slot in a workshop row: its icon, a rareness frame for rare and legendary
 * parts, and the owned count, greyed out when none are owned. InitScript binds the slot to a part
 * ID and handler; UpdateIconCount does nothing while the ID is None. A tap passes the part ID to
 * the handler given last.
 */
using UnityEngine;

public class WorkshopWeaponPartItemScript : MonoBehaviour {
    public WeaponPartID weaponPartID;
    public tk2dSprite icon;
    public tk2dSprite rarenessSprite;
	public SpriteText count;
	
	
	public UIButton weaponPartClickButton;
	
	public bool isLoaded;
	
    /////////////////////////////////////////////////////
    // delegate
    /////////////////////////////////////////////////////
    public delegate void WorkshopWeaponPartDelegate(WeaponPartID weaponPartID);
    public WorkshopWeaponPartDelegate workshopWeaponPartDelegate;
	
	public void InitScript(WeaponPartID iWeaponPartID, WorkshopWeaponPartDelegate iWorkshopWeaponPartDelegate)
	{		
		// The check comes before isLoaded is set, so a slot missing an inspector reference is
		// never marked loaded and stores no handler.
		if(this.icon == null || this.rarenessSprite == null || this.count == null)
		{
			Debug.LogError("WeaponPartItemScript inspector variable not setup!");
			return;
		}
		
		// The part ID and sprites are set only on the first load; later calls only refresh the
		// count and replace the handler.
		if(!this.isLoaded)
		{
			this.weaponPartID = iWeaponPartID;
			
			WeaponPartInfo weaponPartInfo = GameModel.instance.GetWeaponPartInfo(this.weaponPartID);
			if(weaponPartInfo != null)
			{
				// Other rareness values leave the rareness sprite unchanged.
				if(weaponPartInfo.rareness == WeaponPartRareness.Rare)
				{
					GHTool.ChangeSprite(this.rarenessSprite, "workshopWeaponPartRarenessRare");
				}
				else if(weaponPartInfo.rareness == WeaponPartRareness.Legendary)
				{
					GHTool.ChangeSprite(this.rarenessSprite, "workshopWeaponPartRarenessLegendary");
				}
			}
			
			// The sprite name comes from the enum name, so a part ID named P loads
			// "iconWeaponPartP".
			GHTool.ChangeSprite(this.icon, "iconWeaponPart" + iWeaponPartID);
        }

        this.UpdateIconCount();
		// The handler is replaced on each call; the input delegate is added only on the first load.
		workshopWeaponPartDelegate = iWorkshopWeaponPartDelegate;
		
		if(!this.isLoaded)
		{
			this.weaponPartClickButton.AddInputDelegate(this.WeaponPartClicked);
		}

		this.isLoaded = true;
	}

    public void UpdateIconCount()
    {
        if (this.weaponPartID == WeaponPartID.None)
        {
            return;
        }

        WeaponPartInfo partInfo = GameModel.instance.GetWeaponPartInfo(this.weaponPartID);

        Color iconColor;
        // A count of zero or below greys the icon, but the number is still shown.
        if (partInfo.count > 0)
        {
            iconColor = GHConst.COLOR_REGULAR;
        }
        else
        {
            iconColor = GHConst.COLOR_DISABLED;
        }

        this.icon.color = iconColor;
        this.count.Text = partInfo.count.ToString();
    }

	/////////////////////////////////////////////////////
    // handlers
    /////////////////////////////////////////////////////
    private void WeaponPartClicked(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			print("weapon part clicked! (wepaon part item script)");
			// Reads weaponPartID at tap time, so it reports the ID set on the first load.
			if(workshopWeaponPartDelegate != null)
			{
				workshopWeaponPartDelegate(weaponPartID);
			}
        }
    }

}
