/*
 * Batches many quads into one mesh drawn by one renderer on this object. Callers Alloc capacity,
 * fill slots with AddQuad or SetQuad by id, and blank slots with HideQuad. UpdateMesh then copies
 * the arrays into the mesh, and no change shows until it runs.
 */
using UnityEngine;

public class QuadBatch : MonoBehaviour
{
	private bool _MaterialDirty = false;
	private Material _Material = null;
	private Mesh _Mesh = null;
	private Vector3[] _Verts = null;
	private Vector2[] _UVs = null;
	private int[] _Ids = null;
	private int[] _Indices = null;
	private int _NextFreeQuad = 0;

	public Material Material
	{
		get
		{
			return _Material;
		}
		set
		{
			_Material = value;
			_MaterialDirty = true;
		}
	}

	private void Start()
	{

	}

	/// <summary>
	/// Creates the mesh and renderer on the first call. Resizing keeps existing quads, and AddQuad
	/// needs this to run first because the arrays start null.
	/// </summary>
	public void Alloc( int num_quads )
	{
		if( _Mesh == null )
		{
			AddMesh();
		}

		if( _Verts != null )
		{
			System.Array.Resize( ref _Verts, num_quads * 4 );
			System.Array.Resize( ref _UVs, num_quads * 4 );
			System.Array.Resize( ref _Indices, num_quads * 6 );
			System.Array.Resize( ref _Ids, num_quads );
		}
		else
		{
			_Verts = new Vector3[ num_quads * 4 ];
			_UVs = new Vector2[ num_quads * 4 ];
			_Indices = new int[ num_quads * 6 ];
			_Ids = new int[ num_quads ];
		}
	}

	public void Reset()
	{
		// Only rewinds the slot counter; old data stays in the arrays until AddQuad overwrites it.
		_NextFreeQuad = 0;
	}

	public int AddQuad( Vector3[] verts, Vector2[] uvs, int id )
	{
		int vert_index = _NextFreeQuad * 4;

		// is the array big enough?
		if( vert_index >= _Verts.Length )
		{
			// no, so grow the array
			Alloc( ( _Verts.Length >> 2 ) + 1 );
		}

		for( int i = 0; i < verts.Length; i++ )
		{
			_Verts[ vert_index ] = verts[ i ];
			_UVs[ vert_index ] = uvs[ i ];
			vert_index++;
		}

		_Ids[ _NextFreeQuad ] = id;

		// setup indices
		int i1 = _NextFreeQuad * 4;
		int i2 = i1 + 1;
		int i3 = i1 + 2;
		int i4 = i1 + 3;
		int ind = _NextFreeQuad * 6;
		// The two triangles share the edge i2-i3; for quad 1 they are 4,5,6 and 6,5,7.
		_Indices[ ind++ ] = i1;
		_Indices[ ind++ ] = i2;
		_Indices[ ind++ ] = i3;
		_Indices[ ind++ ] = i3;
		_Indices[ ind++ ] = i2;
		_Indices[ ind++ ] = i4;

		_NextFreeQuad++;
		// Returns the quad's first vertex index, for example 4 for quad 1, assuming four vertices
		// were passed.
		return vert_index - 4;
	}

	public void HideQuad( int id )
	{
		for( int i = 0; i < _Ids.Length; i++ )
		{
			if( _Ids[ i ] == id )
			{
				int v = i * 6;
				// All six indices point at vertex 0, which makes zero-area triangles that draw
				// nothing while the vertex data stays.
				_Indices[ v + 0 ] = 0;
				_Indices[ v + 1 ] = 0;
				_Indices[ v + 2 ] = 0;
				_Indices[ v + 3 ] = 0;
				_Indices[ v + 4 ] = 0;
				_Indices[ v + 5 ] = 0;
				break;
			}
		}
	}

	public bool SetQuad( Vector3[] verts, Vector2[] uvs, int id )
	{
		for( int j = 0; j < _Ids.Length; j++ )
		{
			if( _Ids[ j ] == id )
			{
				int vert_index = j * 4;
				for( int i = 0; i < verts.Length; i++ )
				{
					_Verts[ vert_index ] = verts[ i ];
					_UVs[ vert_index ] = uvs[ i ];
					vert_index++;
				}

				// setup indices
				vert_index = j * 6;
				int i1 = j * 4;
				int i2 = i1 + 1;
				int i3 = i1 + 2;
				int i4 = i1 + 3;
				// Rewriting the indices also undoes HideQuad for this slot.
				_Indices[ vert_index + 0 ] = i1;
				_Indices[ vert_index + 1 ] = i2;
				_Indices[ vert_index + 2 ] = i3;
				_Indices[ vert_index + 3 ] = i3;
				_Indices[ vert_index + 4 ] = i2;
				_Indices[ vert_index + 5 ] = i4;
				return true;
			}
		}
		return false;
	}

	private void AddMesh()
	{
		_Mesh = new Mesh();
		_Mesh.name = "quadmesh";
		MeshFilter mf = gameObject.AddComponent( typeof( MeshFilter ) ) as MeshFilter;
		mf.mesh = _Mesh;
		MeshRenderer mr = gameObject.AddComponent( typeof( MeshRenderer ) ) as MeshRenderer;
		mr.material = Material;
		mr.receiveShadows = false;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
	}

	public void UpdateMesh()
	{
		// We're modifying the verts & uvs every update so we
		// do a rebuild of the entire object as it is the fastest
		_Mesh.Clear();
		// Clearing first lets the vertex count change without the old triangles referring past the
		// new array.
		_Mesh.vertices = _Verts;
		_Mesh.uv = _UVs;
		_Mesh.triangles = _Indices;

		// compute normals for the mesh.
		_Mesh.RecalculateNormals();

		// recalculate the bounding box for the mesh.
		_Mesh.RecalculateBounds();

		if( _MaterialDirty )
		{
			// The material is pushed to the renderer only when it has been set since the last
			// update.
			_MaterialDirty = false;
			MeshRenderer mr = GetComponent<MeshRenderer>();
			mr.material = _Material;
		}

	}

}
