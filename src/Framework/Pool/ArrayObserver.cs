/*
 * Mirrors a fixed number of slots addressed by ushort index. The constructor creates size empty
 * entries, and UpdateItems drains the queued updates, writing each item into its slot and then
 * calling OnUpdate; indices at or beyond size are logged and skipped.
 */
using System;
using System.Collections.Generic;

namespace Bralefen
{
	public class ArrayObserver<Item> : Observer<ushort, Item, Types.EmptyType> where Item : new()
	{
		private class ItemEntry
		{
			public uint index { get; set; }
			public Item item { get; set; }
		}

		private int m_size = 0;
		
		private List<ItemEntry> m_items = new List<ItemEntry>();
		
		public ArrayObserver( string name, int size, User.IGameClient gameClient, byte sendingCommand )
			: base( name, gameClient, sendingCommand, new Types.EmptyType() )
		{
			this.m_size = size;
			m_items = new List<ItemEntry>();
			
			for( uint i = 0; i < m_size; i++ )
			{
				ItemEntry entry = new ItemEntry();
				entry.index = i;
				
				m_items.Add( entry );
			}
		}

		public int size
		{
			get
			{
				return m_size;
			}
		}

		public void GetItemAt( int index, out Item item )
		{
			// The assert covers only the upper bound; a negative index reaches the List indexer,
			// which throws ArgumentOutOfRangeException.
			Ishtar.Assert.IsTrue(()=>{ return m_size > index; } );
			
			ItemEntry entry = m_items[ index ];

			item = entry.item;
		}

		protected virtual void OnUpdate( Item i )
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

				// Only the upper bound needs checking because the key is unsigned; with size 4,
				// key 4 logs "size: 4, index: 4" and is dropped.
				if( m_size <= iu.key )
				{
					Ishtar.Tracer.WriteError( "Index is out of range" );
					Ishtar.Tracer.WriteInfo( string.Format( "  size: {0}, index: {1}", m_size, iu.key ) );
					continue;
				}

				ItemEntry entry = m_items[ ( int )iu.key ];

				entry.item = iu.item;

				// OnUpdate receives the item but not the slot index it was written to.
				OnUpdate( iu.item );
			}
		}
	}
}
