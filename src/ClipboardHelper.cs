/*
 * Reads and writes the system clipboard through reflection on the non-public static
 * GUIUtility.systemCopyBuffer property, looking the PropertyInfo up once and reusing it for every
 * get and set.
 */
using UnityEngine;
using System;
using System.Reflection;

[System.Serializable]
public class ClipboardHelper
{
	private static PropertyInfo m_systemCopyBufferProperty = null;
	private static PropertyInfo GetSystemCopyBufferProperty()
	{
		if (m_systemCopyBufferProperty == null)
		{
			var t = typeof(GUIUtility);
			m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
			
			// Throws instead of caching null, so each later call repeats the lookup and throws
			// again.
			if (m_systemCopyBufferProperty == null)
			{
				throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
			}
		}
		return m_systemCopyBufferProperty;
	}

	public static string clipBoard
	{
		get
		{
			var p = GetSystemCopyBufferProperty();
			// The property is static, so null is passed as the target.
			return (string)p.GetValue(null, null);
		}
		set
		{
			var p = GetSystemCopyBufferProperty();
			p.SetValue(null, value, null);
		}  
	}

}
