/*
 * Reads typed values from one XML element's attributes by name. Each method returns false if the
 * attribute is absent and leaves the buffer unchanged. The string, integer and float readers treat
 * an empty attribute as present and write an empty string or zero. Numbers are parsed with
 * XmlConvert, which throws on malformed text.
 */
using System;
using System.Xml;

public sealed class XmlElementReader
{
	 private XmlElement element;
	
	 public XmlElementReader(XmlElement element)
	 {
	 	this.element = element;
	 }
	
	 public bool ReadString(string name, ref string buffer)
	 {
	 	if (this.element.HasAttribute(name))
	 	{
	 		string value = this.element.GetAttribute(name);
	 		
	 		if (string.IsNullOrEmpty(value))
	 		{
	 			buffer = string.Empty;
	 		}
	 		else
	 		{
	 			buffer = value;
	 		}
	 		
	 		return true;
	 	}
	 	
	 	return false;
	 }
	
	 public bool GetInt32(string name, ref Int32 buffer)
	 {
	 	if (this.element.HasAttribute(name))
	 	{
	 		string value = this.element.GetAttribute(name);
	 		
	 		if (string.IsNullOrEmpty(value))
	 		{
	 			buffer = 0;
	 		}
	 		else
	 		{
	 			buffer = XmlConvert.ToInt32(value);
	 		}
	 		
	 		return true;
	 	}
	 	
	 	return false;
	 }

	 public bool GetUInt32(string name, ref UInt32 buffer)
	 {
	 	if (this.element.HasAttribute(name))
	 	{
	 		string value = this.element.GetAttribute(name);
	 		
	 		if (string.IsNullOrEmpty(value))
	 		{
	 			buffer = 0;
	 		}
	 		else
	 		{
	 			buffer = XmlConvert.ToUInt32(value);
	 		}
	 		
	 		return true;
	 	}
	 	
	 	return false;
	 }
	
	 /// <summary>
	 /// Matching is loose: after lowercasing, a value containing "true" gives true, and otherwise
	 /// one containing "false" gives false, so "TRUE" yields true. An empty value or any other text
	 /// returns false and leaves the buffer unchanged.
	 /// </summary>
	 public bool GetBool(string name, ref bool buffer)
	 {
	 	if (this.element.HasAttribute(name))
	 	{
	 		string value = this.element.GetAttribute(name);
	 		
	 		if (string.IsNullOrEmpty(value))
	 		{
	 			return false;
	 		}
	 		
	 		value = value.ToLower();
	 		
	 		if (value.Contains("true"))
	 		{
	 			buffer = true;
	 			return true;
	 		}
	 		
	 		if (value.Contains("false"))
	 		{
	 			buffer = false;
	 			return true;
	 		}
	 		
	 		return false;
	 	}
	 	
	 	return false;
	 }
	
	 public bool GetFloat(string name, ref float buffer)
	 {
	 	if (this.element.HasAttribute(name))
	 	{
	 		string value = this.element.GetAttribute(name);
	 		
	 		if (string.IsNullOrEmpty(value))
	 		{
	 			buffer = 0;
	 		}
	 		else
	 		{
	 			// The value is parsed as a double and then narrowed to float, so digits beyond
	 			// float precision are lost.
	 			buffer = (float)XmlConvert.ToDouble(value);
	 		}
	 		
	 		return true;
	 	}
	 	
	 	return false;
	 }
}
