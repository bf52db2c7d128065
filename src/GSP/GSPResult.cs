/*
 * Holds a result code and description, built either directly or from a reply's "result"
 * dictionary; success means the code equals GSP_RESULT_SUCCESS.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GSP
{
	public sealed class GSPResult 
	{
		private GSPResultCode m_code;
		private string m_description;
		
		public GSPResult(GSPResultCode code, string description) {
			m_code = code;
			m_description = description;
		}
		
		public GSPResult(Dictionary<string, System.Object> dic)
		{
			// A missing "code" leaves the default GSPResultCode value, and a missing "description"
			// leaves null.
			if (dic.ContainsKey("code")) {
				m_code = (GSPResultCode)dic["code"];
			}
			if (dic.ContainsKey("description")) {
				m_description = (string)dic["description"];
			}
		}
		
		public GSPResultCode code {
			get {
				return m_code;
			}
		}
		
		public string description {
			get {
				return m_description;
			}
		}
		
		public bool isSuccess()
		{
			return this.code == GSPResultCode.GSP_RESULT_SUCCESS;
		}
		
		
		public override string ToString() 
		{
			return "GSPResult(" + this.code + ", " + this.description + ")";
		}
	}
}
