/*
 * Reuses instances of one prefab by toggling them active. Fill creates inactive copies ahead of
 * time, and Spawn hands out the first inactive one or instantiates another. Remove deactivates and
 * unparents an object so Spawn can reuse it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool
{
	private Transform _Prefab;
	private List<Transform> _Objects = new List<Transform>();

	public ObjectPool()
	{
	}

	public Transform Prefab
	{
		set { _Prefab = value; }
	}

	public void Fill( Transform parent, int count )
	{
		for( int i = 0; i < count; i++ )
		{
			Transform obj = GameObject.Instantiate( _Prefab, new Vector3( 0, 0, 0 ), Quaternion.Euler( 0, 0, 0 ) );
			obj.gameObject.SetActive( false );
			_Objects.Add( obj );

		}
	}

	public Transform Spawn( Transform parent )
	{
		foreach( Transform obj in _Objects )
		{
			// Inactive means free, so an object deactivated elsewhere is handed out again too.
			if( !obj.gameObject.activeSelf )
			{
				obj.gameObject.SetActive( true );
				obj.SetParent( parent );
				return obj;
			}
		}
		Transform new_obj = GameObject.Instantiate( _Prefab, new Vector3( 0, 0, 0 ), Quaternion.Euler( 0, 0, 0 ) );
		new_obj.gameObject.SetActive( true );
		new_obj.SetParent( parent );
		_Objects.Add( new_obj );
		return new_obj;
	}

	public void Remove( Transform obj )
	{
		obj.gameObject.SetActive( false );
		obj.SetParent( null );
	}

	public void Destroy()
	{
		foreach( Transform obj in _Objects )
		{
			// Skips entries Unity has already destroyed, such as objects destroyed together with
			// their parent.
			if( obj != null )
			{
				GameObject.Destroy( obj.gameObject );
			}
		}
		_Objects.Clear();

	}
}
