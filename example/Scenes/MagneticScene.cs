// The magnetic cells scene (the example's name "Magnetic"): MagneticCellController on the "Main Camera";
// "Board/Cell1".."Cell4" (charges 10, -10, 0, 20 growing one unit a second away from zero; circles the finger
// hits; "Text" the charge, "Plus"/"Minus" the symbols) and "CellPool" with the pieces a transfer sends.
// Play: "down Board/Cell1", "over Board/Cell2", "up" sends half of Cell1's charge to Cell2.
using UnityEngine;
using UnityEngine.UI;

public static class MagneticScene
{
	// Pieces in the pool: a transfer sends half a charge, at most 50 when charges stay within 100.
	const int Pieces = 50;

	public static void Build()
	{
		Make.Camera(typeof(MagneticCellController));

		GameObject pool = Make.Obj("CellPool", null);
		At(pool.transform, 0f, -4.5f);
		for (int i = 0; i < Pieces; i++)
		{
			Make.Obj("Piece", pool.transform, typeof(SpriteRenderer));
		}

		Transform board = Make.Obj("Board", null).transform;
		float[,] places = { { -1.4f, 2f }, { 1.4f, 2f }, { -1.4f, -2f }, { 1.4f, -2f } };
		int[] charges = { 10, -10, 0, 20 };
		for (int i = 0; i < charges.Length; i++)
		{
			GameObject cellObj = Make.Obj("Cell" + (i + 1), board, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(MagneticCell));
			At(cellObj.transform, places[i, 0], places[i, 1]);
			cellObj.GetComponent<CircleCollider2D>().radius = 0.8f;
			MagneticCell cell = cellObj.GetComponent<MagneticCell>();
			cell.cellPool = pool.transform;
			cell.isActive = true;
			cell.value = charges[i];
			cell.timer = 1f;
			cell.valueText = Make.Text("Text", cellObj.transform);
			cell.plusObjects = Make.Obj("Plus", cellObj.transform, typeof(SpriteRenderer)).transform;
			cell.minusObjects = Make.Obj("Minus", cellObj.transform, typeof(SpriteRenderer)).transform;
			cell.plusObjects.gameObject.SetActive(false);
			cell.minusObjects.gameObject.SetActive(false);
		}
	}

	static void At(Transform t, float x, float y)
	{
		t.localPosition = new Vector3(x, y, 0f);
	}
}
