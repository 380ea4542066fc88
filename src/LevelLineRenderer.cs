/*
 * Builds a level from the JSON text held by the Manager singleton, then scrolls it downward each
 * frame. Each JSON line entry becomes a copy of a prototype child. A line that names an endpoint
 * on another line is placed so that it continues from that endpoint; a line with no such reference
 * is placed at the bottom of the camera view. While the game runs, Update moves every line down,
 * hides lines above the view and destroys lines that fall below it. The lines list, deleteQueue
 * and groupBounds are the state that ParseLevel, Update and GetBounds share.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class LevelLineRenderer : MonoBehaviour 
{
	public PlayerController playerController;

	public GameObject prototypes;
	public GameObject pointPrototype;
	public GameObject coinPrototype;
	public GameObject finishPrototype;
	public GameObject wisselPrototype;

	/// <summary>
	/// Holds lines in creation order, so an index in a JSON "otherEndPoint" value is a position in
	/// this list while a level is being parsed.
	/// </summary>
	public List<GameObject> lines;
	/// <summary>
	/// Collects lines during the Update loop; removing them from lines inside that foreach would
	/// throw, so they are removed after the loop.
	/// </summary>
	public List<GameObject> deleteQueue;

	public float speed;

    public int amountOfBlocks;  

    public Bounds groupBounds;

    public RadioController radio;

	private GameObject lastLine;
	private List<GameObject> prototypesList;

	private bool starting;

	private Vector3 bottom;

	void Start()
	{
		lines = new List<GameObject>();
		prototypesList = new List<GameObject>();
		deleteQueue = new List<GameObject>();
		starting = true;
		speed = playerController.startSpeed;
		// World point at the bottom centre of the main camera's view, with z flattened to 0; a
		// first line is placed here unless an earlier first line's position is reused.
		bottom = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, 0));
        bottom.z = 0;

		// The order of the prototype children sets the meaning of each JSON "type": type 0 is the
		// first child, type 1 the second, and so on.
		foreach (Transform t in prototypes.transform)
			prototypesList.Add(t.gameObject);

		JSONNode json = JSON.Parse(Singleton<Manager>.Instance.currentLevelJSON);

		ParseLevel(json);
	}

    /// <summary>
    /// Can be called again on a loaded level: the old lines are destroyed, and the old first line's
    /// position is kept so the new level starts at the same place.
    /// </summary>
    public void ParseLevel(JSONNode json)
    {
        if (Singleton<Manager>.Instance.currentLevelJSON == null)
            return;

		Singleton<Manager>.Instance.currentParsedLevelJSON = json;

        JSONArray jsonLines = json["lines"].AsArray;

		Singleton<Manager>.Instance.currentLevelNumber = json["levelNumber"].AsInt;

		Singleton<Manager>.Instance.currentLeaderBoardID = json["leaderBoardID"].Value;

        int audioIndex = 0;
        // A level without "AudioIndex" plays song 0.
        if (json["AudioIndex"] != null)
            audioIndex = json["AudioIndex"].AsInt;

        this.radio.PlaySong(audioIndex);

        if (json["gameCenterLeaderBoardID"] == null)
            Singleton<Manager>.Instance.currentGameCenterLeaderBoardID = null;
        else
	        Singleton<Manager>.Instance.currentGameCenterLeaderBoardID = json["gameCenterLeaderBoardID"];
			
		// Stays Vector3.zero when no first line exists, and the line below then falls back to
		// bottom; a first line sitting exactly at the origin also falls back.
		Vector3 firstPosition = Vector3.zero;
		foreach (GameObject line in this.lines)
		{
			LineController t = line.GetComponent<LineController>();

			if (t.isFirst)
				firstPosition = line.transform.position;

            GameObject.Destroy(line);
		}

        this.lines.Clear();

		int i = 0;
		foreach (JSONNode jsonLine in jsonLines)
		{
			int type = jsonLine["type"].AsInt;

			int jsonIndex1 = -1;

			int jsonIndex2 = -1;

			if (jsonLine["otherEndPoint"] != null && jsonLine["otherEndPoint"].Value != string.Empty && jsonLine["otherEndPoint"].Value != "null")
			{
				string[] split = jsonLine["otherEndPoint"].Value.Split('.');

				if (split.Length == 2)
				{
					jsonIndex1 = int.Parse(split[0]);
					jsonIndex2 = int.Parse(split[1]);
				}
			}
			
			// type indexes prototypesList directly, so it must be less than the number of
			// prototype children.
			GameObject createdLine = Instantiate(this.prototypesList[type]) as GameObject;
			this.lines.Add(createdLine);

			LineController createdLineController = createdLine.GetComponent<LineController>();
			createdLineController.coinPrototype = this.coinPrototype;
			createdLineController.pointPrototype = this.pointPrototype;
			createdLineController.finishPrototype = this.finishPrototype;
			createdLineController.wisselPrototype = this.wisselPrototype;
			createdLineController.connectionPoint = (ConnectionPoint) jsonLine["connectionPoint"].AsInt;
			createdLineController.index = i;

			// Creates the start and end objects of every point; it has to run before otherEndPoint
			// is read, because worldEndPoint depends on those objects existing.
			createdLineController.CreateGameObjectsBasedOnPoints();

			// The referenced line must already be in lines, meaning its index is at most i.
			if (jsonIndex1 > -1)
				createdLineController.otherEndPoint = this.lines[jsonIndex1].GetComponent<LineController>().points[jsonIndex2];
			else
				createdLineController.otherEndPoint = null;

			createdLine.name = "Line " + i;
			createdLine.transform.parent = this.transform;

			if (createdLineController.otherEndPoint == null)
			{
				createdLineController.isFirst = true;

				createdLine.transform.position = firstPosition == Vector3.zero ? bottom : firstPosition;
			}
			else
			{
				createdLineController.isFirst = false;

				// Picks one of the new line's points at random and places the line so that this
				// point's start meets the other line's end point.
				LinePoint randomLinePoint = createdLineController.RandomLinePoint();

				{
					LinePoint otherEndPoint = createdLineController.otherEndPoint;

					// Sets lineIndex so that the LinePoint.Equals check against the player's
					// earlier hits can match this point.
					randomLinePoint.lineIndex = i;

					// A point the player has already hit gets its marker destroyed, so it can't be
					// collected a second time.
					if (playerController.lastHitPoints.Contains(randomLinePoint))
						Destroy(randomLinePoint._GameObjectEnd.GetComponentInChildren<PointController>().gameObject);

					Vector3 position = otherEndPoint.worldEndPoint;
					// Moves the line origin left by the start's local x, so the start lands on the
					// end point's x. For example, an end at (3, 5, 0) and a start at local x 1.5
					// put the line at (1.5, 5, 0), assuming unit scale. The y value comes from the
					// end point unchanged.
					position.x = position.x - randomLinePoint._GameObjectStart.transform.localPosition.x;

					createdLine.transform.position = position;
				}
			}

			i++;
		}

		this.groupBounds = GetBounds(this.gameObject);
    }

    /// <summary>
    /// Combines the renderer bounds of the first amountOfBlocks lines. Because it starts from an
    /// empty Bounds at the origin, the result always includes the origin.
    /// </summary>
    private Bounds GetBounds(GameObject objeto)
    {
        Bounds bounds = new Bounds();

        int i = 0;
        foreach (GameObject go in this.lines)
        {
            if (i < this.amountOfBlocks)
            {
                Renderer rend = go.GetComponent<Renderer>();
                if (rend != base.renderer)
                {
                    bounds.Encapsulate(rend.bounds);
                }
            }
            else
            {
                break;
            }
            i++;
        }

        return bounds;
    }
    
    void Update()
    {
		if (Singleton<Manager>.Instance.isPaused)
			return;

		// Distance each line moves this frame, so the scroll speed doesn't depend on the frame
		// rate.
		float speedY = speed * Time.deltaTime;

		foreach (GameObject go in lines)
		{
			Vector3 position = go.transform.position; 
			
			// Takes position plus or minus localScale as a rough top and bottom edge of the line.
			// These use the position before this frame's move.
			Vector3 viewportTopPosition = Camera.main.WorldToViewportPoint(position + go.transform.localScale);
			Vector3 viewportBottomPosition = Camera.main.WorldToViewportPoint(position - go.transform.localScale);

            // Lines move only after the game has begun and before game over, but the hiding and
            // deletion checks still run in every state.
            if (Singleton<Manager>.Instance.isBegan && !Singleton<Manager>.Instance.isGameOver)
            {
                position.y -= speedY;
            }
			
			// hide when above the top of the camera view
			if (viewportBottomPosition.y > 1.0f && go.activeSelf)
			{
				go.SetActive(false);
			}
			else if (viewportBottomPosition.y <= 1.0f && !go.activeSelf)
			{
				go.SetActive(true);
			}

			// not first; add line to queue to be deleted if we are above it
			if (!go.GetComponent<LineController>().isFirst && viewportTopPosition.y < 0.0f) 
				deleteQueue.Add(go);

			go.transform.position = position;
		}

		// delete lines from the delete queue
		if (deleteQueue.Count > 0)
		{
			List<GameObject> tmp = new List<GameObject>(deleteQueue); // iterate over a copy of the delete queue
			deleteQueue.Clear();
            foreach (GameObject go in tmp)
            {
                lines.Remove(go);
                Destroy(go);
            }
            tmp.Clear();

            // Bounds are recomputed only when lines were removed.
            this.groupBounds = GetBounds(this.gameObject);
        }
    }
}
