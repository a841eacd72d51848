/*
 * Saves and loads GameChapter assets with Easy Save 3 as four named properties. The one-argument
 * ReadObject creates a fresh GameChapter and fills it through the two-argument one, and the array
 * type reads the element type's Instance.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"ChapterID", "ChapterTitle", "StartLevelScene", "StartPosition"})]
	public class ES3UserType_GameChapter : ES3ObjectType
	{
		public static ES3Type Instance;
		// The constructor stores itself in the static Instance, which the array type's constructor
		// then reads.
		public ES3UserType_GameChapter() : base(typeof(global::GameChapter)){ Instance = this; priority = 1;}
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (global::GameChapter)obj;
			
			// Properties are written in the same order as the ES3Properties list above.
			writer.WriteProperty("ChapterID", instance.ChapterID, ES3Type_int.Instance);
			writer.WriteProperty("ChapterTitle", instance.ChapterTitle, ES3Type_string.Instance);
			writer.WriteProperty("StartLevelScene", instance.StartLevelScene, ES3Type_string.Instance);
			writer.WriteProperty("StartPosition", instance.StartPosition, ES3Type_Vector3.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (global::GameChapter)obj;
			// Properties are matched by name, so their order in the saved data does not matter. A
			// property missing from the data leaves that field at its current value.
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "ChapterID":
						instance.ChapterID = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "ChapterTitle":
						instance.ChapterTitle = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "StartLevelScene":
						instance.StartLevelScene = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "StartPosition":
						instance.StartPosition = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
						break;
					default:
						// Skip passes over an unknown property's value, so renamed or extra
						// properties do not stop the read.
						reader.Skip();
						break;
				}
			}
		}
		
		protected override object ReadObject<T>(ES3Reader reader)
		{
			// A ScriptableObject must be made with CreateInstance rather than new.
			var instance = ScriptableObject.CreateInstance<global::GameChapter>();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_GameChapterArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// The element type is ES3UserType_GameChapter.Instance as it stands when this runs, or
		/// null if that constructor has not run yet.
		/// </summary>
		public ES3UserType_GameChapterArray() : base(typeof(global::GameChapter[]), ES3UserType_GameChapter.Instance)
		{
			Instance = this;
		}
	}
}
