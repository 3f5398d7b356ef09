//Stands in for UnityScript's dynamic array, as the Unity engine ships it
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public int length
		{
			get { return items.Count; }
		}

		public void Push(object value)
		{
			items.Add(value);
		}

		//The elements joined by commas
		public string toString()
		{
			return string.Join(",", items);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public static explicit operator Array(System.Array values)
		{
			Array array = new Array();
			foreach (object value in values)
				array.Push(value);
			return array;
		}
	}
}
