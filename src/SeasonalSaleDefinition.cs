/*
 * Describes one seasonal sale: its type, controller name, active date range and the look of the
 * sales button while it runs, all set only by the constructor.
 */
using System;
using UnityEngine;

public class SeasonalSaleDefinition {

	public SeasonalSaleDefinition (SaleType type, string controller, DateTime startDate, DateTime endDate, string saleButtonSpriteName, bool saleButtonCustomColor, Color saleButtonColor) {
		this.type = type;
		this.controller = controller;
		this.startDate = startDate;
		this.endDate = endDate;
		this.saleButtonSpriteName = saleButtonSpriteName;
		this.saleButtonCustomColor = saleButtonCustomColor;
		this.saleButtonColor = saleButtonColor;
	}

	public DateTime startDate { get; private set; }
	public DateTime endDate { get; private set; }
	public string controller { get; private set; }
	public SaleType type { get; private set; }
	public string saleButtonSpriteName { get; private set; }
	/// <summary>
	/// When false, SalesButton ignores saleButtonColor and applies the game's colour theme instead.
	/// </summary>
	public bool saleButtonCustomColor { get; private set; }
	public Color saleButtonColor { get; private set; }
}
