/*
 * Registers UnityEngine.GameObject with ES3 under an empty property list. Writing emits nothing,
 * and reading skips every property. The parameterless read makes a new, empty GameObject in the
 * scene.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_GameObject : ES3ObjectType
	{
		public static ES3Type Instance;
		public ES3UserType_GameObject() : base(typeof(UnityEngine.GameObject)){ Instance = this; priority = 1;}
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (UnityEngine.GameObject)obj;
			

		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (UnityEngine.GameObject)obj;
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					// With no named cases, every property lands here and is skipped, which keeps
					// the reader on the next name.
					default:
						reader.Skip();
						break;
				}
			}
		}
		
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new UnityEngine.GameObject();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_GameObjectArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_GameObjectArray() : base(typeof(UnityEngine.GameObject[]), ES3UserType_GameObject.Instance)
		{
			Instance = this;
		}
	}
}
