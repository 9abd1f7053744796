using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections;
using UnityEngine;
using LitJson;

public class Json
{
	/// <summary>
	/// Parses a JSON array and builds each element through T's first public constructor, matching
	/// JSON keys to parameter names.
	/// </summary>
	public static IList<T> ToObjectWithConstructor<T>(string json) {
		Type type = typeof(T);
		IList<T> result = new List<T>();

		JsonData data = JsonMapper.ToObject(json);


		// Every array element must be an object whose keys are constructor parameter names.
		for (int index = 0; index < data.Count; index++){
			IDictionary entry = data[index];

			// Look at the constructor of the type that we are creating
			ConstructorInfo constructor = type.GetConstructors()[0];

			// Get the arguments of the constructor
			IEnumerable<ParameterInfo> parameterInfos = constructor.GetParameters();

			// The parameters which we will pass to the constructor
			IList<object> parameters = new List<object>();


			foreach (ParameterInfo parameterInfo in parameterInfos)
			{
				if (entry.Contains(parameterInfo.Name))
				{
					// Add the constructor argument if it was set in the other info
					parameters.Add(JsonDataToObject(data[ index ][parameterInfo.Name]));
				}
				else if(parameterInfo.DefaultValue != DBNull.Value)
				{
					// If the constructor argument is not in the data, but the constructor has a default value set, use it.
					parameters.Add(parameterInfo.RawDefaultValue);
				}
				else
				{
					// The argument was neither set in the data, nor does the constructor have a default value.
					Debug.LogError(string.Format("No value for parameter {1} (for the constructor of {0}) was given and it does not have a default value.", type.Name, parameterInfo.Name));
				}
			}

			//Add the created instance to the resulting list.
			T instance = (T)constructor.Invoke(parameters.ToArray());
			result.Add(instance);
		}
		
		return result;
	}
	
	/// <summary>
	/// Only scalar values convert, with integers as int or long and fractions as double. Objects
	/// and arrays become null.
	/// </summary>
	private static object JsonDataToObject(JsonData data)
	{
		switch (data.GetJsonType())
		{
		case JsonType.String:
			return (string)data;

		case JsonType.Int:
			return (int)data;

		case JsonType.Long:
			return (long)data;

		case JsonType.Double:
			return (double)data;

		case JsonType.Boolean:
			return (bool)data;

		case JsonType.None:
			return null;

		default:
			return null;
		}
	}
}
