/*
 * Saves and loads GameData for ES3 by name, covering the ten members listed in the attribute.
 * WriteObject writes each member with a matching ES3 type, except ActiveChapter and SaveTotem,
 * which go through WritePropertyByRef. ReadObject walks the property names the reader yields and
 * sets only the member each name matches. Members absent from the data keep their current values,
 * and unknown names are skipped. The parameterless ReadObject makes a new GameData and fills it
 * the same way. Each constructor publishes itself through a static Instance field.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"SlotChapters", "ActiveChapterIndex", 
		"PlayTime", "NumberOfDeath", "NumberOfTotemGhostResets", "NumberOfGhostsCreated", "PlayerPosition", "SceneToLoad", "ActiveChapter", "SaveTotem"})]
	public class ES3UserType_GameData : ES3ObjectType
	{
		public static ES3Type Instance;
		// Instance stays null until ES3 constructs this type. After that, the array type below and
		// any reader call can reach it.
		public ES3UserType_GameData() : base(typeof(global::GameData)){ Instance = this; priority = 1;}
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (global::GameData)obj;
			
			// The list's ES3 type is looked up or created at write time rather than held in a
			// static field.
			writer.WriteProperty("SlotChapters", instance.SlotChapters, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<global::GameChapter>), true));
			writer.WriteProperty("ActiveChapterIndex", instance.ActiveChapterIndex, ES3Type_int.Instance);
			writer.WriteProperty("PlayTime", instance.PlayTime, ES3Type_float.Instance);
			writer.WriteProperty("NumberOfDeath", instance.NumberOfDeath, ES3Type_int.Instance);
			writer.WriteProperty("NumberOfTotemGhostResets", instance.NumberOfTotemGhostResets, ES3Type_int.Instance);
			writer.WriteProperty("NumberOfGhostsCreated", instance.NumberOfGhostsCreated, ES3Type_int.Instance);
			writer.WriteProperty("PlayerPosition", instance.PlayerPosition, ES3Type_Vector3.Instance);
			writer.WriteProperty("SceneToLoad", instance.SceneToLoad, ES3Type_string.Instance);
			// Unlike every member above, these two go through WritePropertyByRef instead of a
			// value type.
			writer.WritePropertyByRef("ActiveChapter", instance.ActiveChapter);
			writer.WritePropertyByRef("SaveTotem", instance.SaveTotem);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (global::GameData)obj;
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "SlotChapters":
						instance.SlotChapters = reader.Read<System.Collections.Generic.List<global::GameChapter>>();
						break;
					case "ActiveChapterIndex":
						instance.ActiveChapterIndex = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "PlayTime":
						instance.PlayTime = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "NumberOfDeath":
						instance.NumberOfDeath = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "NumberOfTotemGhostResets":
						instance.NumberOfTotemGhostResets = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "NumberOfGhostsCreated":
						instance.NumberOfGhostsCreated = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "PlayerPosition":
						instance.PlayerPosition = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
						break;
					case "SceneToLoad":
						instance.SceneToLoad = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "ActiveChapter":
						// This case needs ES3UserType_GameChapter.Instance to be constructed
						// before a load reaches it.
						instance.ActiveChapter = reader.Read<global::GameChapter>(ES3UserType_GameChapter.Instance);
						break;
					case "SaveTotem":
						instance.SaveTotem = reader.Read<UnityEngine.GameObject>(ES3Type_GameObject.Instance);
						break;
					default:
						// Skip consumes the value of any name not listed above, so the loop can
						// read the next name.
						reader.Skip();
						break;
				}
			}
		}
		
		protected override object ReadObject<T>(ES3Reader reader)
		{
			// The object is created with GameData's parameterless constructor, and then filled
			// property by property.
			var instance = new global::GameData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_GameDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Passes ES3UserType_GameData.Instance as the element type, so the single-object type must
		/// be constructed first or a null is passed here.
		/// </summary>
		public ES3UserType_GameDataArray() : base(typeof(global::GameData[]), ES3UserType_GameData.Instance)
		{
			Instance = this;
		}
	}
}
