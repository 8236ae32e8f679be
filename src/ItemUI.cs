/*
 * Holds the data for one bag entry: a name, an icon and a count. Ordering and equality compare
 * only the name, so List.IndexOf in StockController finds an entry by its name alone.
 */
using System;
using UnityEngine;

public class ItemUI : IComparable<ItemUI>, IEquatable<ItemUI> {

	private string itemName;
	private Sprite icon;
	private int ammount;

	public ItemUI(string itemName, Sprite icon, int ammount) {
		this.itemName = itemName;
		this.icon = icon;
		this.ammount = ammount;
	}

	public string GetName() {
		return this.itemName;
	}

	public Sprite GetIcon() {
		return this.icon;
	}

	public int GetAmmount() {
		return this.ammount;
	}

	public void SetName(string itemName) {
		this.itemName = itemName;
	}

	public void SetIcon(Sprite icon) {
		this.icon = icon;
	}

	public void SetAmmount(int ammount) {
		this.ammount = ammount;
	}

	public void Add() {
		this.ammount++;
	}

	public bool Remove() {
		// The count never goes below zero: at zero nothing changes and false is returned.
		if (this.ammount == 0) {
			return false;
		}
		this.ammount--;
		return true;
	}

	public int CompareTo(ItemUI item) {
		return string.Compare (this.itemName, item.GetName ());
	}

	public bool Equals(ItemUI item) {
		return string.Equals(this.itemName, item.GetName());

	}

}
