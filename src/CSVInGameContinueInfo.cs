/*
 * Row record for a continue option, with its current and original cash prices.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSVInGameContinueInfo
{
	public int key;
	public string name;
	public int priceCash;
	public int priceCashOrigin;
}
