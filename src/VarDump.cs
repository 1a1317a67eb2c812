/*
 * Logs each public property's name and value through reflection, silently skipping any property
 * whose read throws.
 */
using UnityEngine;
using System;
using System.Reflection;
public class VarDump : MonoBehaviour
{
	public static void var_dump(object obj)
	{
		Type type = obj.GetType();

		PropertyInfo[] infos = type.GetProperties();

		for (int i = 0; i < infos.Length; ++i) {

			try
			{
				Debug.Log(infos[i].Name + " :: " + infos[i].GetValue(obj,null));
			}catch(Exception){
			}
		}
	}
}
