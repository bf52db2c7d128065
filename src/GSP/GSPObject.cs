/*
 * Base for SDK data objects, holding attributes in one dictionary that subclasses read directly or
 * through getAttribute. getAttribute yields null for a missing key, a null key or a null
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using GSP.Internal;
using System;


namespace GSP
{
	public class GSPObject
	{
		protected Dictionary<string, System.Object> m_dic;


		public GSPObject(Dictionary<string, System.Object> dic)
		{
			m_dic = dic;
		}
		
		public GSPObject() {
			m_dic = new Dictionary<string, System.Object>();
		}
		
		public System.Object getAttribute(string key)
		{    
			try
			{
				if (m_dic.ContainsKey(key))
				{
					return m_dic[key];
				}
			}
			catch (Exception e)
			{
				GSPDebug.Log("Exception : " + e);
			}
			return null;
		}
	}
}
