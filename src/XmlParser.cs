/*
 * Loads an XML table asset and walks it row by row, where sheets are the root's children and rows
 * are each sheet's children. Load must succeed before Next is called. Next shares row and sheet
 * counters across calls.
 */
using UnityEngine;
using System;
using System.Xml;

/// <summary>
/// 用来处理数值策划表
/// 每个表由若干sheet页组成，每个sheet页由若干行组成
/// </summary>
public sealed class XmlParser
{
	private int rowCount;
	private int sheetCount;
	
	private XmlElement row;
	private XmlElement sheet;
	
	private XmlDocument xml;
	
	public XmlParser()
	{
		this.xml = new XmlDocument();
		this.xml.XmlResolver = null;
	}
	
	public bool Load(string fileName)
	{
		TextAsset textAsset = ScriptSingleton<AssetFiles>.Instant.LoadAsset(fileName) as TextAsset;
		
    	if (textAsset != null)
    	{
    		this.xml.LoadXml(textAsset.text);
    		
    		return true;
    	}
    	
    	return false;
	}
	
	public XmlElementReader Next()
	{
		// 是否可以读取
		if (this.sheetCount < this.xml.DocumentElement.ChildNodes.Count)
		{
			// 下一个sheet页
			this.sheet = this.xml.DocumentElement.ChildNodes[this.sheetCount] as XmlElement;
			
			// 是否可以读取
			if (this.rowCount < this.sheet.ChildNodes.Count)
			{
				this.row = this.sheet.ChildNodes[this.rowCount++] as XmlElement;
				return new XmlElementReader(this.row);
			}
			else
			{
				// Reaching the end of a sheet returns null here while moving on to the next sheet,
				// so one null does not mean every sheet is finished.
				this.rowCount = 0;
				this.sheetCount++;
			}
		}
		
		return null;
	}
}
