// The balance game scene (the example's name "Balance"): BalanceController on the "Main Camera" (the packs
// find it there). Under "Canvas": the beam "Balance" with its ends "LeftPoint"/"RightPoint" and the packs
// "Pack1".."Pack4" (distances -2, -1, 1, 2; circles the finger hits; "Top" where a weight waits, "Down" where
// it lands, "Label" the pack's weight), the queue "NextBalls" (three slots: "Image" for an empty-pack weight,
// "Text" for its value), the weights left "BallCounter", the dot "Balancer/Dot" of the tilt, the final
// countdown "FinalTimer/Fill" and the active weight (a clone of "Prefabs/Weight"). "Ground" is a circle whose
// top lies 2 units under the beam: an end within 1 unit of it loses.
// Play: "down Canvas/Balance/PackN", then "up" drops the weight; after the last one, the countdown runs.
using UnityEngine;
using UnityEngine.UI;

public static class BalanceScene
{
	const int GroundLayer = 8;

	public static void Build()
	{
		BalanceController balance = Make.Camera(typeof(BalanceController)).GetComponent<BalanceController>();
		balance.weightCount = 4;
		balance.finalTimerMax = 5f;
		balance.balancerMax = 200f;
		balance.groundLayer = 1 << GroundLayer;

		// Inactive holder of the prefabs that the game clones without activating the clones.
		GameObject prefabs = Make.Obj("Prefabs", null);
		prefabs.SetActive(false);

		// A weight: Image, its value in "Text", and the "Image" icon of a zero (empty-pack) weight.
		GameObject weight = Make.UI("Weight", prefabs.transform, typeof(Image), typeof(WeightObject));
		weight.GetComponent<WeightObject>().valueText = Make.Text("Text", weight.transform);
		Make.Image("Image", weight.transform).gameObject.SetActive(false);
		balance.referanceWeightObject = weight;

		balance.ballCounterChildObject = Make.Image("BallIcon", prefabs.transform).gameObject;

		Transform canvas = Make.Canvas().transform;

		// The size a weight grows to on a pack.
		GameObject weightSize = Make.UI("WeightSize", canvas);
		weightSize.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		weightSize.SetActive(false);
		balance.referanceObject = weightSize.transform;

		// The queue of weights (UI units: 100 apart, so scaled to 0.01): the previous, the current, the next.
		GameObject nextBalls = Make.UI("NextBalls", canvas);
		At(nextBalls.transform, 0f, 3.8f);
		nextBalls.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		for (int i = 0; i < 3; i++)
		{
			Image slot = Make.Image("Ball", nextBalls.transform);
			At(slot.transform, 100f - 100f * i, 0f);
			slot.transform.localScale = i == 1 ? Vector3.one : new Vector3(0.8f, 0.8f, 1f);
			Make.Image("Image", slot.transform).gameObject.SetActive(false);
			Make.Text("Text", slot.transform);
		}
		balance.nextBalls = nextBalls.transform;

		GameObject counter = Make.UI("BallCounter", canvas);
		At(counter.transform, 0f, 4.6f);
		counter.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		balance.ballCounterParentObject = counter.transform;

		// The beam with its two ends and four packs.
		GameObject beam = Make.UI("Balance", canvas, typeof(Image));
		balance.balanceObject = beam.transform;
		balance.leftPoint = At(Make.Obj("LeftPoint", beam.transform), -2.5f, 0f);
		balance.rightPoint = At(Make.Obj("RightPoint", beam.transform), 2.5f, 0f);
		int[] distances = { -2, -1, 1, 2 };
		balance.weightPacks = new System.Collections.Generic.List<WeightPack>();
		for (int i = 0; i < distances.Length; i++)
		{
			GameObject pack = Make.UI("Pack" + (i + 1), beam.transform, typeof(Image), typeof(CircleCollider2D), typeof(WeightPack));
			At(pack.transform, distances[i], 0.3f);
			pack.GetComponent<CircleCollider2D>().radius = 0.45f;
			WeightPack wp = pack.GetComponent<WeightPack>();
			wp.distance = distances[i];
			wp.marginDiameter = 0.3f;
			wp.weightText = Make.Text("Label", pack.transform, "0");
			At(Make.Obj("Top", pack.transform), 0f, 1.5f);
			At(Make.Obj("Down", pack.transform), 0f, 0.2f);
			balance.weightPacks.Add(wp);
		}

		// The tilt meter (UI units, scaled to 0.01): the dot moves up to balancerMax left or right.
		GameObject balancer = Make.Image("Balancer", canvas).gameObject;
		At(balancer.transform, 0f, -3.5f);
		balancer.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		balance.balancerDot = Make.Image("Dot", balancer.transform).GetComponent<RectTransform>();

		// The final countdown, hidden (scale 0) until the last weight is dropped.
		GameObject timer = Make.UI("FinalTimer", canvas);
		At(timer.transform, 0f, 3.8f);
		timer.transform.localScale = Vector3.zero;
		Image fill = Make.Image("Fill", timer.transform);
		fill.fillAmount = 1f;
		balance.finalTimerObject = timer.transform;
		balance.finalTimerFilledImage = fill;

		// The ground: a big circle whose top is at y = -2.
		GameObject ground = Make.Obj("Ground", null, typeof(CircleCollider2D));
		ground.layer = GroundLayer;
		At(ground.transform, 0f, -102f);
		ground.GetComponent<CircleCollider2D>().radius = 100f;
	}

	static Transform At(GameObject go, float x, float y)
	{
		return At(go.transform, x, y);
	}

	static Transform At(Transform t, float x, float y)
	{
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}
}
