/*
 * Animates one buffer cell from the local origin out to an end position and back, with a two-point
 * line running from near the origin to the cell's edge. The constructor starts scale, alpha and
 * move tweens together. The move tween's callbacks redraw the line and advance the state through
 * MovingOut, ReachedEndPoint and, after MoveBack, MovingIn and Removed. Removed destroys both the
 * cell and the line object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ItemChangerBufferCellDrawer
{
	/// <summary>
	/// Holds the two line points. Point 0 sits startPointOffset from the start point toward the
	/// cell, and point 1 sits on the cell, pulled back toward the start by a given offset. For
	/// example, start (0,0), cell (100,0), offset 20 and radius 30 give points (20,0) and (70,0).
	/// </summary>
	private class LineDrawer
	{
		private readonly ItemChangerViewSettings settings;

		private readonly Vector2 startPoint;

		private float startPointOffset;

		private bool isReseted;

		public UILineRenderer LineRenderer { get; }

		public LineDrawer(ItemChangerViewSettings settings, UILineRenderer lineRenderer, Vector2 startPoint) {
			this.settings = settings;
			this.startPoint = startPoint;
			LineRenderer = lineRenderer;
			SetupUILineRenderer(lineRenderer);
		}

		public void SetCenterOffset(float offset) {
			startPointOffset = offset;
		}

		public void DrawInnerPoint(Vector2 cellDrawerPosition) {
			Vector2 vector = (cellDrawerPosition - startPoint).normalized * startPointOffset;
			LineRenderer.Points[0] = vector;
			LineRenderer.SetAllDirty();
		}

		public void DrawOuterPoint(Vector2 outerPointPosition, float outerPointOffset) {
			Vector2 vector = (startPoint - outerPointPosition).normalized * outerPointOffset;
			LineRenderer.Points[1] = outerPointPosition + vector;
			LineRenderer.SetAllDirty();
		}

		/// <summary>
		/// Guarded by isReseted, so only the first call zeroes the points and marks the line dirty.
		/// </summary>
		public void ResetPoints() {
			if (!isReseted) {
				isReseted = true;
				for (int i = 0; i < LineRenderer.Points.Length; i++) {
					LineRenderer.Points[i] = Vector2.zero;
				}
				LineRenderer.SetAllDirty();
			}
		}

		private void SetupUILineRenderer(UILineRenderer uiLineRenderer) {
			uiLineRenderer.sprite = settings.DotSprite;
			uiLineRenderer.color = settings.ItemCellLineColor;
			uiLineRenderer.Points = new Vector2[2];
			uiLineRenderer.ImproveResolution = ResolutionMode.None;
		}
	}

	public enum State
	{
		MovingOut,
		ReachedEndPoint,
		MovingIn,
		Removed
	}

	private readonly ItemChangerViewSettings viewSettings;

	public Vector2 EndPosition { get; private set; }

	public ItemChangerBufferCell Cell { get; }

	private readonly LineDrawer lineDrawer;

	private readonly Vector2 center;

	private Tweener moveTweener;

	private Tweener scaleTweener;

	private Tweener alphaTweener;

	private State state;

	private float centerOffset;

	public ItemChangerBufferCellDrawer(ItemChangerViewSettings itemChangerViewSettings, ItemChangerBufferCell cell, Vector3 endPosition, UILineRenderer uiLineRenderer) {
		center = Vector2.zero;
		EndPosition = endPosition;
		state = State.MovingOut;
		Cell = cell;
		viewSettings = itemChangerViewSettings;
		lineDrawer = new LineDrawer(itemChangerViewSettings, uiLineRenderer, center);
		float duration = itemChangerViewSettings.MoveForwardDuration;
		scaleTweener = cell.transform.DOScale(viewSettings.EndScale, duration);
		alphaTweener = DoAlphaWithCallback(cell, viewSettings.StartAlpha, viewSettings.EndAlpha, duration);
		moveTweener = DoLocalMoveOut(endPosition);
	}

	public void MoveBack() {
		Cell.SetActive(false);
		// The elapsed forward time sets how far back the cell must travel. With both durations at
		// 0.3 and 0.15 elapsed, the fraction is 0.5, the return takes 0.15 seconds, and alpha
		// starts at 0.5 + 0.5 × (1 − 0.5) = 0.75 with the default alphas. An elapsed time under
		// 0.01 counts as the full forward duration.
		float num = moveTweener.Elapsed(includeLoops: true);
		if (Math.Abs(num) < 0.01f) {
			num = viewSettings.MoveForwardDuration;
		}
		if (state == State.MovingOut) {
			moveTweener.Kill();
			scaleTweener.Kill();
			alphaTweener.Kill();
		}
		SetState(State.MovingIn);
		float num2 = num / viewSettings.MoveForwardDuration;
		float duration = num2 * viewSettings.MoveBackDuration;
		float num3 = num2 * (viewSettings.EndAlpha - viewSettings.StartAlpha) + viewSettings.StartAlpha;
		scaleTweener = Cell.transform.DOScale(viewSettings.StartScale, duration);
		alphaTweener = DoAlphaWithCallback(Cell, num3, viewSettings.StartAlpha, duration);
		TweenCallback onCompleteCallback = delegate {
			SetState(State.Removed);
		};
		TweenCallback onUpdateCallback = UpdateLine;
		moveTweener = DoLocalMove(Vector2.zero, duration, onUpdateCallback, onCompleteCallback);
	}

	public void MoveToNewPosition(Vector2 newPosition) {
		SetState(State.MovingOut);
		Tweener tweener = moveTweener;
		if (tweener != null) {
			tweener.Kill();
		}
		EndPosition = newPosition;
		// Only the move tween restarts, with the full forward duration; the scale and alpha tweens
		// keep running.
		moveTweener = DoLocalMoveOut(newPosition);
	}

	public void UpdateCenterOffset(float offset) {
		centerOffset = offset;
		lineDrawer.SetCenterOffset(centerOffset);
		// While the cell rests at its end point no move tween redraws the line, so the inner point
		// is redrawn here.
		if (state == State.ReachedEndPoint && CanDrawLine()) {
			lineDrawer.DrawInnerPoint(Cell.CachedTransform.localPosition);
		}
	}

	private bool CanDrawLine() {
		Vector2 outerPointOnCell = GetOuterPointOnCell();
		return !IsPointInsideCircle(outerPointOnCell);
	}

	/// <summary>
	/// Gives the point on the cell's rim that faces the origin. A cell at (40,0) with radius 30
	/// gives (10,0); with centerOffset 20 that point is inside the circle, so CanDrawLine returns
	/// false.
	/// </summary>
	private Vector2 GetOuterPointOnCell() {
		Vector2 vector = Cell.CachedTransform.localPosition.ToVector2();
		return (center - vector).normalized * Cell.Radius + vector;
	}

	private bool IsPointInsideCircle(Vector2 point) {
		return Vector2.Distance(center, point) < centerOffset;
	}

	private void SetState(State state) {
		this.state = state;
		if (state == State.Removed) {
			UnityEngine.Object.Destroy(Cell.gameObject);
			UnityEngine.Object.Destroy(lineDrawer.LineRenderer.gameObject);
		}
	}

	private Tweener DoAlphaWithCallback(ItemChangerBufferCell cell, float startValue, float endValue, float duration) {
		// The getter always returns startValue, so the tween runs from startValue to endValue and
		// passes each step to cell.SetAlpha, with the cell as its target.
		return DOTween.To(() => startValue, cell.SetAlpha, endValue, duration).SetOptions(false).SetTarget(cell);
	}

	private Tweener DoLocalMove(Vector2 endPosition, float duration, TweenCallback onUpdateCallback, TweenCallback onCompleteCallback) {
		return Cell.transform.DOLocalMove(endPosition, duration).OnUpdate(onUpdateCallback).OnComplete(onCompleteCallback);
	}

	private Tweener DoLocalMoveOut(Vector2 newPosition) {
		TweenCallback onCompleteCallback = delegate {
			Cell.SetActive(true);
			SetState(State.ReachedEndPoint);
		};
		// Draws both points only while the cell's edge is outside the center circle; otherwise the
		// last drawn points stay.
		TweenCallback onUpdateCallback = delegate {
			if (CanDrawLine()) {
				lineDrawer.DrawInnerPoint(Cell.CachedTransform.localPosition);
				lineDrawer.DrawOuterPoint(Cell.CachedTransform.localPosition, Cell.Radius);
			}
		};
		return DoLocalMove(newPosition, viewSettings.MoveForwardDuration, onUpdateCallback, onCompleteCallback);
	}

	/// <summary>
	/// Runs while moving in: the inner point is left as it is, and the line is cleared once the
	/// cell's edge enters the center circle.
	/// </summary>
	private void UpdateLine() {
		if (CanDrawLine()) {
			lineDrawer.DrawOuterPoint(Cell.CachedTransform.localPosition, Cell.Radius);
		} else {
			lineDrawer.ResetPoints();
		}
	}
}
