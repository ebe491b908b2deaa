/*
 * Colors and activates the grid squares that make up one payline.
 */
using UnityEngine;

public class LineHelpBlock : MonoBehaviour {

	public void Init(int[] line, Color color)
	{
		for(int i = 0; i < line.Length; ++i)
		{
            // Child names differ by machine. On TheFruit the name is square plus the entry's
            // value. Elsewhere it is square plus the index and the value, so index 2 with value 1
            // gives square21.
            string lineName = "square";
		    if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.TheFruit)
            {
                lineName += line[i];
            }
            else
            {
                lineName += i + line[i].ToString();
		    }
            
            Transform squareIndex = this.transform.FindChild(lineName);

            // Missing children, and children without a UISprite, are skipped.
            if(squareIndex != null)
            {
                UISprite sprite = squareIndex.GetComponent<UISprite>();
                if(sprite != null)
                {
                    NGUITools.SetActive(squareIndex.gameObject, true);
                    sprite.color = color;
                }
            }

		}
	}


}
