/*
 * GUIAction for one item wheel slot that holds a display name and an item type; Event tells
 * PlayerStatusManager to select that item and always returns true.
 */
using UnityEngine;

public class ItemButton : GUIAction {
	private int id;
	private string name;
	private Rect rectangle;
	
	public SelectedItemType Item;
	
	public ItemButton(){
		
	}
	
	public int Id{
		get{return id;}
		set{id = value;}
	}
	
	public string Name{
		get{return name;}
		set{name = value;}
	}
	
	public Rect Rectangle{
		get{return rectangle;}
		set{rectangle = value;}
	}
	
	public bool Event(){
		PlayerStatusManager.Instance.selectItem(Item);
		return true;
	}
		
	public void setItemButton(string name, SelectedItemType item){
		Item = item;
		Name = name;
	}
}
