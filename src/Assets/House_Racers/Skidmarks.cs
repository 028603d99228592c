using UnityEngine;

public class markSection
{
	public Vector3 pos = Vector3.zero;
	public Vector3 normal = Vector3.zero;
	public Vector3 posl = Vector3.zero;
	public Vector3 posr = Vector3.zero;
	public float intensity = 0.0f;
	public int lastIndex = -1;
}

//####################################################################################################

public enum WheelPosition {
	Front = 0,
	Back = 1,
	All = 2
}

//####################################################################################################

// Keeps the recent skid marks in a ring and builds the skidmark mesh from them.
// A mark whose lastIndex is a section joins it in a strip; a mark with lastIndex -1 starts a new one.
public class Skidmarks : MonoBehaviour
{
	public int maxMarks = 1024;			// sections kept in the ring
	public float markWidth = 0.3f;		// the tyre's width
	public float groundOffset = 0.02f;	// lifts the mark off the ground

	private markSection[] skidmarks;
	private int numMarks = 0;
	private bool updated = false;
	private Mesh mesh;

	void Awake ()
	{
		// The ring size is read once here, so changing maxMarks later has no effect on the array.
		skidmarks = new markSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
			skidmarks[i] = new markSection ();

		// A MeshFilter must be on the same object; its mesh is rebuilt whenever marks change.
		MeshFilter filter = (MeshFilter)GetComponent (typeof(MeshFilter));
		if (filter.mesh == null)
			filter.mesh = new Mesh ();
		mesh = filter.mesh;
	}

	// returns the new section's index, for the wheel to pass back with its next mark
	public int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		// The ring wraps, so with 1024 sections the 1025th mark overwrites section 0.
		int index = numMarks % maxMarks;
		markSection curr = skidmarks[index];
		foreach (markSection s in skidmarks)	// a section that joined the old mark here starts a strip now
			if (s.lastIndex == index)
				s.lastIndex = -1;
		curr.pos = pos + normal * groundOffset;
		curr.normal = normal;
		curr.intensity = Mathf.Clamp01 (intensity);
		curr.lastIndex = lastIndex;

		if (lastIndex != -1) {
			markSection last = skidmarks[lastIndex];
			// The edges sit half the width to each side, across both travel and ground: 0.3 gives
			// 0.15 either way. If both points coincide, the edges collapse onto pos.
			Vector3 across = Vector3.Cross (curr.pos - last.pos, normal).normalized * markWidth * 0.5f;
			curr.posl = curr.pos + across;
			curr.posr = curr.pos - across;
			// The first section of a strip has no direction of its own, so it borrows this one's
			// edges.
			if (last.lastIndex == -1) {
				last.posl = last.pos + across;
				last.posr = last.pos - across;
			}
		}

		numMarks++;
		updated = true;
		return index;
	}

	void LateUpdate ()
	{
		if (!updated)
			return;
		updated = false;

		// Joined sections are counted first so the arrays are sized exactly, one quad each.
		int quads = 0;
		foreach (markSection s in skidmarks)
			if (s.lastIndex != -1)
				quads++;

		Vector3[] vertices = new Vector3[quads * 4];
		Color[] colors = new Color[quads * 4];
		int[] triangles = new int[quads * 6];
		int q = 0;
		foreach (markSection curr in skidmarks) {
			if (curr.lastIndex == -1)
				continue;
			markSection last = skidmarks[curr.lastIndex];
			vertices[q * 4 + 0] = last.posl;
			vertices[q * 4 + 1] = last.posr;
			vertices[q * 4 + 2] = curr.posl;
			vertices[q * 4 + 3] = curr.posr;
			colors[q * 4 + 0] = colors[q * 4 + 1] = new Color (0, 0, 0, last.intensity);
			colors[q * 4 + 2] = colors[q * 4 + 3] = new Color (0, 0, 0, curr.intensity);
			int[] quad = { 0, 2, 1, 2, 3, 1 };
			for (int k = 0; k < 6; k++)
				triangles[q * 6 + k] = q * 4 + quad[k];
			q++;
		}

		mesh.Clear ();
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.triangles = triangles;
	}
}
