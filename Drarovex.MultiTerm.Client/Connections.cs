/*
 * Holds exactly two Connection objects, built when the collection is created: the local one at
 * index 0 and the remote one at index 1. Both share the same Application.
 */
using System;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	public class Connections : IEnumerable
	{
		private Connection[] items;
		private Application app;

		public Connections(Application app)
		{
			this.app = app;
			InitConnections();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#region Public properties
		public int Count 
		{
			get {
				return items.Length;
			}
		}

		public Connection this[int index] 
		{
			get 
			{				
				return items[index];
			}
		}

		/// <summary>
		/// Compares against each Location in turn, which reads the registry for the remote entry.
		/// If nothing matches, it throws.
		/// </summary>
		public Connection this[string location] 
		{
			get 
			{
				for (int i = 0; i < items.Length; i++) 
				{
					if(location == items[i].Location)
					{
						return items[i];
					}
				}
				throw new Exception("Invalid location.");
			}
		}
		#endregion Public properties

		#region Private methods
		void InitConnections() 
		{
			items = new Connection[2]; 
			items[0] = new Connection(app, false); //Local connection first
			items[1] = new Connection(app, true);
		}
		#endregion Private methods
	}
}
