/*
 * When an animation event fires, the effect object destroys itself and then tells the BoardManager
 * on its parent which effect ended, chosen by the object's name.
 */
using UnityEngine;

namespace Framework.Animation
{
	public class AnimationManager : MonoBehaviour 
	{



		//Animation Event Function
		public void DestroyObjectEvent()
		{              
            // The parent's BoardManager and the name are read before Destroy is requested.
            BoardManager boardManager = gameObject.transform.parent.GetComponent<BoardManager>();

            string gameObjectName = gameObject.name;
      
            Object.Destroy(gameObject);

            // An object with any other name is destroyed without notifying the board.
            if (gameObjectName.Equals("ClearEffectObject"))
                boardManager.OnClearEffectEnd();
            else if (gameObjectName.Equals("GameOverEffectObject"))
                boardManager.OnGameOverEffectEnd();

            
		}

	}
}
