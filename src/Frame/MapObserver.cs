/*
 * Keeps a key-to-item dictionary in step with queued updates: the base Observer passes UpdateItems
 * a queue of ItemUpdate entries, each of which either removes its key or inserts or overwrites its
 * item. The OnEraseItem and OnInsertItem hooks fire after each change, so subclasses see the map
 * as already updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bralefen
{
	public class MapObserver<Key, Item> : Observer<Key, Item, Types.EmptyType> where Key : new() where Item : new() 
	{
		private Dictionary<Key, Item> m_items = new Dictionary<Key, Item>();
		
		public MapObserver( string name, User.IGameClient gameClient, byte sendingCommand ) 
			: base( name, gameClient, sendingCommand, new Types.EmptyType() )
		{
		}
		
		public bool ContainsKey( Key key )
		{
			return m_items.ContainsKey( key );
		}

		public bool TryGetValue( Key key, out Item item )
		{
			return m_items.TryGetValue( key, out item );
		}

		public void ToList( out List< Item > items )
		{
			// Builds a new list from the current values on each call, so later updates do not
			// change a list already handed out.
			items = m_items.Values.ToList();
		}

		public virtual void OnInsertItem( Key key, Item item )
		{
		}

		public virtual void OnEraseItem( Key key )
		{
		} 
		
		protected override void UpdateItems( Queue<ItemUpdate> items )
		{
			if( 0 > items.Count )
			{
				return;
			}

			while( 0 < items.Count )
			{
				ItemUpdate iu = items.Dequeue();
				Ishtar.Assert.IsNotNull( () => { return iu; } );

				if( iu.toErase )
				{
					// Remove on an absent key just returns false, so OnEraseItem still fires for
					// keys that were never stored.
					m_items.Remove( iu.key );
					OnEraseItem( iu.key );
					continue;
				}

				// The indexer overwrites an existing key, so OnInsertItem fires for replacements
				// as well as for new keys.
				m_items[ iu.key ] = iu.item;
				OnInsertItem( iu.key, iu.item );
			}
		}

		public int count
		{
			get
			{
				return m_items.Count;
			}
		}
	}
}
