/*
 * Flips between two overlaid card panels on a drag. A drag made while pressed starts both UIDrop
 * moves, and each move's OnFinished callback repeats the move while MovementState reports true.
 * Once both cards have stopped, the selection switches to the other card and the panel depths are
 * swapped. The selected card takes the first card's original depth, both drops are reset, and
 * RotFullCB receives the newly selected card.
 */
using UnityEngine;

public class UITurnCard : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public UIPanel firstCard;
	public UIPanel secondCard;
	public UIDrop firstCardDrop;
	public UIDrop secondCardDrop;

	public VoidDelegate RotHalfCB = null;
	public VoidDelegate RotFullCB = null;
	GameObject selectObject;
	
	/// <summary>
	/// Captured in Awake before any swap, so Reset and the move-end handlers can apply either
	/// ordering.
	/// </summary>
	private int firstDepth;
	private int secondDepth;
	private bool firstHaveMove = false;
	private bool secondHaveMove = false;
	private bool canNextMove = true;
	Quaternion bornRotate;

	public void Reset(bool tf){
		canNextMove = true;
		// true selects the first card, which keeps its original depth; otherwise the two depths
		// are exchanged.
		selectObject = tf?firstCard.gameObject:secondCard.gameObject;
		if(selectObject == firstCard.gameObject){
			firstCard.depth = firstDepth;
			secondCard.depth = secondDepth;
		}else{
			firstCard.depth = secondDepth;
			secondCard.depth = firstDepth;
		}
		firstCardDrop.Reset();
		secondCardDrop.Reset();
	}

	void Awake ()
	{
		firstDepth = firstCard.depth;
		secondDepth = secondCard.depth;
	}

	void Start ()
	{
		UIEventListener.Get (firstCard.gameObject).onDrag = OnDrag;
		UIEventListener.Get (secondCard.gameObject).onDrag = OnDrag;
		UIEventListener.Get (firstCard.gameObject).onPress = OnPress;
		UIEventListener.Get (secondCard.gameObject).onPress = OnPress;
	}

	GameObject SelectNext(){
		if(selectObject == firstCard.gameObject){
			selectObject = secondCard.gameObject;
		}else if(selectObject == secondCard.gameObject){
			selectObject = firstCard.gameObject;
		}
		return selectObject;
	}

	void OnPress (GameObject obj, bool state)
	{
		// Arms a flip on press and disarms it on release, so outside Reset a single press can
		// start at most one flip.
		if(state){
			canNextMove = true;
		}else{
			canNextMove = false;
		}
	}
	void OnDrag (GameObject obj, Vector2 step)
	{
		// The two flags block a new flip while either card is still moving.
		if(firstHaveMove == false && secondHaveMove == false && canNextMove) {
			canNextMove = false;
			//进入翻牌阶段
			firstHaveMove = true;
			firstCardDrop.OnFinished = OnFirstMoveEnd;
			firstCardDrop.OnClickMove();
			//进入翻牌阶段
			secondHaveMove = true;
			secondCardDrop.OnFinished = OnSecondMoveEnd;
			secondCardDrop.OnClickMove();
		}
	}

	void OnFirstMoveEnd()
	{
		// While the drop still reports movement, the callback re-registers itself and continues
		// the move.
		if(firstCardDrop.MovementState()){
			//进入翻牌阶段
			firstCardDrop.OnFinished = OnFirstMoveEnd;
			firstCardDrop.OnClickMove();
		}else{
			firstHaveMove = false;
			firstCardDrop.Reset();
			// Only the handler that finishes last sees both flags cleared, so the swap and
			// RotFullCB happen once per flip.
			if(firstHaveMove == false && secondHaveMove == false){
				GameObject obj = SelectNext();
				if(obj == firstCard.gameObject){
					firstCard.depth = firstDepth;
					secondCard.depth = secondDepth;
				}else{
					firstCard.depth = secondDepth;
					secondCard.depth = firstDepth;
				}
				firstCardDrop.Reset();
				secondCardDrop.Reset();
				if(RotFullCB != null)
					RotFullCB(obj);
			}
		}

	}

	void OnSecondMoveEnd()
	{
		if(secondCardDrop.MovementState()){
			//进入翻牌阶段
			secondCardDrop.OnFinished = OnSecondMoveEnd;
			secondCardDrop.OnClickMove();
		}else{
			secondHaveMove = false;
			secondCardDrop.Reset();
			if(firstHaveMove == false && secondHaveMove == false){
				GameObject obj = SelectNext();
				if(obj == firstCard.gameObject){
					firstCard.depth = firstDepth;
					secondCard.depth = secondDepth;
				}else{
					firstCard.depth = secondDepth;
					secondCard.depth = firstDepth;
				}
				firstCardDrop.Reset();
				secondCardDrop.Reset();
				if(RotFullCB != null)
					RotFullCB(obj);
			}
		}
	}
}
