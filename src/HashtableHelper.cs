/*
 * Builds small Hashtables for XMLHandler, keyed by its NODE_NAME and CONTENT constants. The
 * overloads with an id also store it under "id" as a decimal string, for example 7 becomes "7".
 * Hashtable.Add throws on a duplicate key.
 */
using System.Collections;

public class HashtableHelper
{
	public static Hashtable GetContentHashtable(string title, string content)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add(XMLHandler.NODE_NAME, title);
		hashtable.Add(XMLHandler.CONTENT, content);
		return hashtable;
	}
	
	public static Hashtable GetContentHashtable(string title, string content, int id)
	{
		Hashtable hashtable = GetContentHashtable(title, content);
		hashtable.Add("id", id.ToString());
		return hashtable;
	}
	
	public static Hashtable GetTitleHashtable(string title)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add(XMLHandler.NODE_NAME, title);
		return hashtable;
	}
	
	public static Hashtable GetTitleHashtable(string title, int id)
	{
		Hashtable hashtable = GetTitleHashtable(title);
		hashtable.Add("id", id.ToString());
		return hashtable;
	}
}
