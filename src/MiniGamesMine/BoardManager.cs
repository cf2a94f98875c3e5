/*
 * Builds the minefield as a rows by cols grid of cell prefab instances parented to this object,
 * places maxBombs mines at random, then has every cell count the mines around it. CreateBoard
 * needs rows, cols and maxBombs set beforehand and a cell prefab that carries a CellBehavior. All
 * mines must be placed before any counting, because the counts read the neighbours' hasBomb. The
 * method ends by fitting the camera's pan limits to the board. ExplodeAllBombs walks the same grid
 * and sets off every mined cell.
 */
using UnityEngine;

namespace MiniGamesMine
{
    public class BoardManager : MonoBehaviour {
    	public int rows;
    	public int cols;
    	public int maxBombs;
    	GameObject[,] cells;
    	public GameObject cellPrefab;
    	
    	public void CreateBoard()
    	{
            cells = new GameObject[rows, cols];
    		// calculate initial pos (bottom-left)
    		Vector3 origPos = new Vector3(0.0f - cols/ 2, 0.0f - rows / 2, 0.0f); 
    		// iterate rows/cols, create and populate each cell
    		for (int i = 0; i< rows; i++)
    		{
    			for (int j = 0; j < cols; j++)
    			{
                    // Cells sit one unit apart around this object; with cols = 9 the integer cols
                    // / 2 is 4, so x runs from -4 to 4.
                    cells[i, j] = Instantiate(cellPrefab, origPos + transform.position + Vector3.right * j + Vector3.up * i, transform.rotation);
                    cells[i, j].transform.parent = transform;
    		}
    	}
    		// put maxBombs bombs in random cells of the board
    		for (int bmb = maxBombs, inf = 1000000; bmb > 0 && inf > 0; inf--)
    		{
    			// A pick that lands on a cell already holding a mine does not lower bmb, so the
    			// loop picks again; it also stops after a million tries, so asking for more bombs
    			// than cells cannot loop forever.
    			GameObject randomCell = cells[Random.Range(0, rows) , Random.Range(0, cols)];
    			// if the cell does not have a bomb, put it!
    			if (!randomCell.GetComponent<CellBehavior>().hasBomb)
    			{
    				// set bomb!
    				randomCell.GetComponent<CellBehavior>().hasBomb = true;
    				bmb--;
    			}
    		}
    		// run check for all cells to find out which one has bombs around
    		for (int i = 0; i< rows; i++)
    		{
    			for (int j = 0; j < cols; j++)
    			{
    				cells[i, j].GetComponent<CellBehavior>().CheckBombs();
    			}
    	}
    		// set camq additional limits
    		RBCameraPinchZoom cam =  Camera.main.GetComponent<RBCameraPinchZoom>();
    		// The limits stay five units inside each half of the board: with cols = 20 and rows =
    		// 10, min is (-5, 0, -100) and max is (5, 0, 100); a side under ten keeps the camera centred.
    		cam.minLimit = new Vector3(Mathf.Min(-cols / 2.0f + 5.0f, 0.0f), Mathf.Min(-rows / 2 + 5.0f, 0.0f), -100.0f);
            cam.maxLimit = - Camera.main.GetComponent<RBCameraPinchZoom>().minLimit;
            // Refresh clamps the camera inside the new limits right away.
            cam.Refresh();
    	}
    	
    	public void ExplodeAllBombs()
    	{
    		for (int i = 0; i< rows; i++)
    		{
    			for (int j = 0; j < cols; j++)
    			{
    				CellBehavior cell = cells[i, j].GetComponent<CellBehavior>();
    				if (cell.hasBomb)
    				{
    					cell.StartCoroutine("CreateExplossion");
    				}
    			}
    		}
    	}
    }

}
