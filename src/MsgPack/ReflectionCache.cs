/*
 * Caches, per type, a map from field name to FieldInfo that covers public and non-public instance
 * fields. Compiler-generated backing fields are keyed by their property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.Concurrent;

namespace MsgPack
{
	/// <summary>
	///		Provides reflection cache.
	/// </summary>
	public static class ReflectionCache
	{
		private static Dictionary<Type, ReflectionCacheEntry> _cache;

		static ReflectionCache()
		{
			_cache = new Dictionary<Type, ReflectionCacheEntry>();
		}

		public static ReflectionCacheEntry Lookup( Type type )
		{
			ReflectionCacheEntry value;
			lock( _cache )
			{
				if( _cache.TryGetValue( type, out value ) )
				{
					return value;
				}
			}
			// The entry is built outside the lock, so two threads that miss on the same type may
			// both build one, and the later write replaces the earlier.
			value = new ReflectionCacheEntry( type );
			lock( _cache )
			{
				_cache[ type ] = value;
			}
			return value;
		}

		public static void RemoveCache( Type type)
		{
			lock( _cache )
			{
				_cache.Remove( type );
			}
		}

		public static void Clear()
		{
			lock( _cache )
			{
				_cache.Clear();
			}
		}
	}

	public class ReflectionCacheEntry
	{
		private const BindingFlags FieldBindingFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.SetField;

		public IDictionary<string, FieldInfo> FieldMap { get; private set; }

		public ReflectionCacheEntry( Type t )
		{
			var fields = t.GetFields( FieldBindingFlags );
			var map = new Dictionary<string, FieldInfo>( fields.Length );
			for( int i = 0; i < fields.Length; i++ )
			{
				var field = fields[ i ];
				string name = field.Name;
				// A backing field named <Age>k__BackingField is stored as Age; end > 1 skips names
				// with nothing between the brackets.
				if( name[ 0 ] == '<' )
				{
					int end;
					if( ( end = name.IndexOf( '>' ) ) > 1 )
					{
						name = name.Substring( 1, end - 1 );
					}
				}
				map[ name ] = field;
			}
			this.FieldMap = map;
		}
	}
}
