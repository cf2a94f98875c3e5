/*
 * Runs one minefield cell: whether it holds a mine, how many of its neighbours are mined, and how
 * it reacts to a tap. CheckBombs finds the neighbours with short raycasts and caches them, so it
 * must run after all mines are placed and before any Open. The manager's state and its flagging
 * switch send a tap to PutFlag, Explode or Open. Open reports each newly uncovered cell to the
 * manager. When a cell's count is zero, Open spreads to the covered neighbours after short random
 * delays, which opens empty areas in a ripple.
 */
using UnityEngine;
using ValriTec;
using System.Collections;
using System.Collections.Generic;


namespace MiniGamesMine
{

    public class CellBehavior : MonoBehaviour
    {
    	public bool hasBomb;
    	public int bombsAround;
    	public GameObject textObject;
    	public GameObject flagMark;
    	public GameObject bomb;
    	public GameObject bombExplossion;
    	public Material coveredMaterial;
    	public Material openedMaterial;
    	public bool covered;
    	public bool canTap;
    	public bool marked;
    	/// <summary>
    	/// CheckBombs fills this list and Open reads it to spread; it stays null until CheckBombs
    	/// has run.
    	/// </summary>
    	List<GameObject> neighbours;
    	float dragTime;
    	GameManager manager;
    	// Use this for initialization
    	void Start()
    	{
    		covered = true;
    		canTap = true;
    		gameObject.GetComponentInChildren<Renderer>().material = coveredMaterial;
    		manager = FindObjectOfType<GameManager>();
    	}

    	// Update is called once per frame
    	void Update()
    	{
    		// The flag's visibility follows marked every frame, so changing marked anywhere is
    		// enough to show or hide the flag.
    		if (marked)
    		{
    			flagMark.GetComponent<Renderer>().enabled = true;
    		}
    		else
    		{
    			flagMark.GetComponent<Renderer>().enabled = false;
    		}

    		// Once canTap is false, dragTime counts down and canTap turns true again when it drops
    		// below zero.
    		if (!canTap)
    		{
    			dragTime -= Time.deltaTime;
    			if (dragTime < 0.0f)
    			{
    				canTap = true;
    			}
    		}
    	}

    	public void CheckBombs()
    	{
    		// Resetting the count and the list makes a second run give a fresh result instead of
    		// adding to the old one.
    		bombsAround = 0;
    		neighbours = new List<GameObject>();
    		CheckNeighbour(Vector3.left + Vector3.up);	// left-up
    		CheckNeighbour(Vector3.left + Vector3.down);	// left-down
    		CheckNeighbour(Vector3.right + Vector3.up);	// right-up
    		CheckNeighbour(Vector3.right + Vector3.down);	// right-down
    		CheckNeighbour(Vector3.left);	// left
    		CheckNeighbour(Vector3.right);	// right
    		CheckNeighbour(Vector3.up);	// up
    		CheckNeighbour(Vector3.down);	// down
    	}

    	void CheckNeighbour(Vector3 direction)
    	{
    		// The ray reaches one unit, the spacing BoardManager uses, so it can only hit adjacent
    		// cells; Unity does not report a collider the ray starts inside, so a cell never
    		// counts itself.
    		Ray ray = new Ray(transform.position, direction);
    		RaycastHit hit = new RaycastHit();
    		if (Physics.Raycast(ray, out hit, 1.0f))
    		{
    			CellBehavior cell = hit.collider.gameObject.GetComponent<CellBehavior>();
    			if (cell)
    			{
    				// The Contains check keeps one object from being listed or counted twice.
    				if (!neighbours.Contains(hit.collider.gameObject))
    			{
    				neighbours.Add(hit.collider.gameObject);
    				if (cell.hasBomb)
    				{
    					bombsAround++;
    				}
    			}
    		}
    	}
    	}

   	public void Explode()
    	{
    		// GameManager's BOMB transition carries OnGameOverIn, which sets off every mined cell,
    		// this one included, through ExplodeAllBombs.
    		manager.ProcessEvent("BOMB");
    	}
    	
    	public IEnumerator CreateExplossion()
    	{
    		// explode bomb
    		yield return new WaitForSeconds(1.5f * Random.value);
    		// Each blast waits a random 0 to 1.5 seconds, so the mines go off one after another.
    		// The bomb model stays as a child two units along -z, and the effect object is
    		// destroyed after half a second.
    		GameObject nb = Instantiate(bomb, transform.position + Vector3.back * 2, transform.rotation);
    		nb.transform.parent = transform;
    		GameObject part = Instantiate(bombExplossion, transform.position + Vector3.back * 2, transform.rotation);
    		Destroy(part, 0.5f);
    	}

    	void PutFlag()
    	{
    		// Only covered cells can be flagged; each toggle moves the manager's flag count by
    		// one, so flagging and then unflagging a cell leaves the count where it was.
    		if (covered)
    		{
    			// change mark state
    			marked = !marked;
    			if (marked)
    			{
    				manager.currentFlags++;
    			}
    			else
    			{
    				manager.currentFlags--;
    			}
    		}
    	}
    	
    	public void OnTap()
    	{
    		// Taps act only in the PLAYING and MARK_FLAG states, so the board does not respond at
    		// start, after game over or after a win.
    		if (manager.stateMachine.CurrentState.name == "PLAYING" || 
    		    manager.stateMachine.CurrentState.name == "MARK_FLAG")
    		{
    			if (manager.flagging)
    			{
    				PutFlag();	// flag/unflag cell
    			}
    			else
    			{
    				// A marked cell ignores normal taps, so a flag keeps it from being opened by
    				// accident.
    				if (!marked)
    				{
    					if (hasBomb)
    					{
    						Explode();
    					}
    					else
    					{
    						Open();
    					}
    				}
    			}
    		}
    	}

    	public void Open()
    	{
    		// The covered check means each cell is counted only once: if two empty cells both
    		// schedule the same neighbour, the first Open counts it in uncovered and the later
    		// call does nothing.
    		if (covered)
    		{
    			if (!marked)
    			{
    				// change covered flag
    				manager.uncovered++;
    				covered = false;
    				// no bombs around cell -> open all neighbours
    				if (bombsAround <= 0)
    				{
    					// Neighbours with a zero count spread again when they open, so an empty
    					// region opens outward ring by ring.
    					foreach (GameObject neigh in neighbours)
    					{
    						if (neigh.GetComponent<CellBehavior>().covered)
    						{
    							StartCoroutine("OpenNeigbour", neigh);
    						}
    					}
    					transform.Translate(0.0f, 0.0f, 2.0f);
    				}
    				else
    				{
    					GameObject txt = Instantiate(textObject, transform.position, transform.rotation);
    					txt.GetComponent<TextBehavior>().points = bombsAround;
    					// SHOW TEXT WITH COLOR REPRESENTING IT
    					switch(bombsAround)
    					{
    						// Counts 1 to 7 each get their own colour; a count of 8 keeps whatever
    						// colour the text prefab already has.
    						case 1:
    							txt.GetComponent<TextMesh>().color = new Color(0.2f, 0.2f, 1.0f, 1.0f);
    							break;
    						case 2:
    							txt.GetComponent<TextMesh>().color = new Color(0.0f, 0.75f, 0.0f, 1.0f);
    							break;
    						case 3:
    							txt.GetComponent<TextMesh>().color = Color.red;
    							break;
    						case 4:
    							txt.GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.75f, 1.0f);
    							break;
    						case 5:
    							txt.GetComponent<TextMesh>().color = Color.yellow;
    							break;
    						case 6:
    							txt.GetComponent<TextMesh>().color = Color.cyan;
    							break;
    						case 7:
    							txt.GetComponent<TextMesh>().color = Color.magenta;
    							break;
    					}
    					// END SHOW TEXT
    					transform.Translate(0.0f, 0.0f, 2.0f);
    				}
    				gameObject.GetComponentInChildren<Renderer>().material = openedMaterial;
    			}
    			else
    			{
    				// marked cell with no bombs around
    				if (bombsAround  <= 0)
    				{
    					// open all neighbours
    					foreach (GameObject neigh in neighbours)
    					{
    						// A marked cell stays covered and is not counted in uncovered, but
    						// with no mines around it still passes the opening on to its covered
    						// neighbours.
    						if (neigh.GetComponent<CellBehavior>().covered)
    						{
    							StartCoroutine("OpenNeigbour", neigh);
    						}
    					}
    				}
    			}
    		}
    	}

    	public IEnumerator OpenNeigbour(GameObject neigh)
    	{
    		// The delay is picked at random for each neighbour, between 0.01 and 0.15 seconds, so
    		// neighbours do not all open in the same frame.
    		yield return new WaitForSeconds(0.14f * Random.value + 0.01f);
    		neigh.GetComponent<CellBehavior>().Open();
    	}
    }

}
