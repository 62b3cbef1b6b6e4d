using UnityEngine;
using UnityEngine.UI;

public class GridView : MonoBehaviour {
	
	/// <summary>
	/// Hidden when the row count reaches MaximumRecords or when DontShowButtenFech is set, and
	/// shown again by ClearGrid otherwise.
	/// </summary>
	public Button FetchRecordsButton;
	public Text FetchCaption;
	public int MaximumRecords;
	public bool DontShowButtenFech;
	/// <summary>
	/// Number of rows added since the last ClearGrid; it drives content height, row position and
	/// even/odd colouring.
	/// </summary>
	public int CountRecords;
	[Header("Grid")]
	public GameObject RowTemplate;
	public GameObject ScrollContent;
	/// <summary>
	/// Content height captured once in Start; every resize adds rows onto it, or takes it away in
	/// HideFetchButton.
	/// </summary>
	float firstHeightSize;
	public Color EvenRow;
	public Color OddRow;
	public bool DifferentStyleRow = true;
	public Color HighLight;
	float rowHeight;
	[Header("MessageControl")]
	public GameObject MessagePanel;
	public Text txtMessage;
	// Use this for initialization
	public void Start () {
		// Both heights are read here before any row exists, so Start must run before AddRow or
		// ClearGrid, or firstHeightSize stays 0.
		rowHeight =RowTemplate.GetComponent<RectTransform>().rect.height;
		firstHeightSize = ScrollContent.GetComponent<RectTransform>().rect.height;
		if(DontShowButtenFech) {
			HideFetchButton();
		}else{
			FetchCaption = FetchRecordsButton.GetComponentInChildren<Text>();
			FetchCaption.text = Fa.faConvert("دریافت اطلاعات");
		}
	}

	/// <summary>
	/// Resets the grid to its Start state: base height, no rows, count zero and the fetch button
	/// set as at startup.
	/// </summary>
	public void ClearGrid(){
		if (!DontShowButtenFech) {
			FetchRecordsButton.gameObject.SetActive (true);
			FetchCaption.text = Fa.faConvert ("دریافت اطلاعات");
		}
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		
		rt.sizeDelta = new Vector2(rt.rect.width,firstHeightSize);
		
		// Walks children from last to index 1, so the first child under ScrollContent is kept and
		// only added rows are destroyed.
		for (int i = ScrollContent.transform.childCount - 1; i >= 1; i--){
			
			Destroy(ScrollContent.transform.GetChild(i).gameObject);
		}
		
		CountRecords = 0;
		if (DontShowButtenFech) {
			HideFetchButton();
		}
	}


	/// <summary>
	/// Adds a text row with even/odd colouring; highlight overrides the colour, and the row's first
	/// button is hidden.
	/// </summary>
	public rowControl AddRow (bool highlight ,params string[] text) 
	{
		rowHeight =RowTemplate.GetComponent<RectTransform>().rect.height;
		// The count and content height are raised before the try; when the row fails, null is
		// returned and both go back.
		CountRecords ++;
		
		RectTransform rtc = ScrollContent.GetComponent<RectTransform> ();
		
		// Content grows by one row per record, e.g. rowHeight 40 and firstHeightSize 100 give
		// 3*40+100 = 220 for the third row.
		rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
		
		try{
			
			GameObject newEntity =Instantiate(RowTemplate);
			
			if(DifferentStyleRow)
			{
				
				Image img = newEntity.GetComponent<Image>();
				
				
				// The count is already raised, so the first row (count 1) is odd and gets OddRow,
				// the second gets EvenRow.
				if(CountRecords%2 == 0)
				{
					img.color = EvenRow;
				}
				else
				{
					img.color = OddRow;
				}
				
				// Applied after the parity colour, so a highlighted row always shows HighLight
				// when styling is on.
				if(highlight){
				
					img.color = HighLight;
				}
			}
			
			newEntity.transform.SetParent(ScrollContent.transform);
			
			RectTransform rt = newEntity.GetComponent<RectTransform>();
			
			rt.localScale = new Vector3(1,1,1);
			
			rt.anchoredPosition = new Vector2(0,0);
			// Anchor and pivot at top-centre, so localPosition places the row's top edge relative
			// to the content's top.
			rt.anchorMin = new Vector2(0.5f,1);
			rt.anchorMax = new Vector2(0.5f,1);
			rt.pivot = new Vector2(0.5f,1);
			
			// Rows stack downward from the top, e.g. the third row with height 40 sits at y =
			// (3-1)*-40 = -80.
			rt.localPosition = new Vector3(0,(0+CountRecords-1)*-rowHeight,0);
			
			rowControl rc = newEntity.GetComponent<rowControl>();
			
			rc.SetText(text);
			
			rc.buttons[0].gameObject.SetActive(false);
			
			// Only an exact match hides the button, on the row that reaches the limit.
			if(CountRecords == MaximumRecords)
			{
				HideFetchButton();
			}
			
			return rc;
			
			
			
			
		}catch{
			
			CountRecords --;
			rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
			return null;
			
		}
	}


	/// <summary>
	/// Image row: with DifferentStyleRow on, every row gets HighLight and no even/odd colour; the
	/// image goes in as a one-element array.
	/// </summary>
	public rowControl AddRow(Texture image,params string[] text) 
	{
		rowHeight =RowTemplate.GetComponent<RectTransform>().rect.height;
		CountRecords ++;
		
		RectTransform rtc = ScrollContent.GetComponent<RectTransform> ();
		
		rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
		
		try{
			
			GameObject newEntity =Instantiate(RowTemplate);
			
			if(DifferentStyleRow)
			{
				
				Image img = newEntity.GetComponent<Image>();
				
				img.color = HighLight;

			}
			
			newEntity.transform.SetParent(ScrollContent.transform);
			
			RectTransform rt = newEntity.GetComponent<RectTransform>();
			
			rt.localScale = new Vector3(1,1,1);
			
			rt.anchoredPosition = new Vector2(0,0);
			rt.anchorMin = new Vector2(0.5f,1);
			rt.anchorMax = new Vector2(0.5f,1);
			rt.pivot = new Vector2(0.5f,1);
			
			rt.localPosition = new Vector3(0,(0+CountRecords-1)*-rowHeight,0);
			
			rowControl rc = newEntity.GetComponent<rowControl>();
			
			rc.SetText(text);
			rc.SetImage(new Texture[]{image});
			
			
			if(CountRecords == MaximumRecords)
			{
				HideFetchButton();
			}
			
			return rc;
			
			
			
			
		}catch{
			
			CountRecords --;
			rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
			return null;
			
		}
	}
	
	/// <summary>
	/// Text row whose first button runs the given action when clicked; the button stays visible.
	/// </summary>
	public rowControl AddRow(System.Action action,params string[] text) 
	{
		rowHeight =RowTemplate.GetComponent<RectTransform>().rect.height;
		CountRecords ++;
		
		RectTransform rtc = ScrollContent.GetComponent<RectTransform> ();
		
		rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
		
		try{
			
			GameObject newEntity =Instantiate(RowTemplate);
			
			if(DifferentStyleRow)
			{
				
				Image img = newEntity.GetComponent<Image>();
				
				
				if(CountRecords%2 == 0)
				{
					img.color = EvenRow;
				}
				else
				{
					img.color = OddRow;
				}


			}
			
			newEntity.transform.SetParent(ScrollContent.transform);
			
			RectTransform rt = newEntity.GetComponent<RectTransform>();
			
			rt.localScale = new Vector3(1,1,1);
			
			rt.anchoredPosition = new Vector2(0,0);
			rt.anchorMin = new Vector2(0.5f,1);
			rt.anchorMax = new Vector2(0.5f,1);
			rt.pivot = new Vector2(0.5f,1);
			
			rt.localPosition = new Vector3(0,(0+CountRecords-1)*-rowHeight,0);
			
			rowControl rc = newEntity.GetComponent<rowControl>();
			
			rc.SetText(text);

			rc.buttons[0].onClick.AddListener(() => {

				action();
			});

			if(CountRecords == MaximumRecords)
			{
				HideFetchButton();
			}
			
			return rc;
			
			
			
			
		}catch{
			
			CountRecords --;
			rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
			return null;
			
		}
	}

	/// <summary>
	/// Image row where action[i] is wired to buttons[i]. action must have at least as many entries
	/// as the row has buttons, or the index throws and the catch undoes the count and height and
	/// returns null.
	/// </summary>
	public rowControl AddRow(System.Action[] action,Texture image,params string[] text) 
	{
		rowHeight =RowTemplate.GetComponent<RectTransform>().rect.height;
		CountRecords ++;
		
		RectTransform rtc = ScrollContent.GetComponent<RectTransform> ();
		
		rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
		
		try{
			
			GameObject newEntity =Instantiate(RowTemplate);
			
			if(DifferentStyleRow)
			{
				
				Image img = newEntity.GetComponent<Image>();
				
				
				if(CountRecords%2 == 0)
				{
					img.color = EvenRow;
				}
				else
				{
					img.color = OddRow;
				}
				
				
			}
			
			newEntity.transform.SetParent(ScrollContent.transform);
			
			RectTransform rt = newEntity.GetComponent<RectTransform>();
			
			rt.localScale = new Vector3(1,1,1);
			
			rt.anchoredPosition = new Vector2(0,0);
			rt.anchorMin = new Vector2(0.5f,1);
			rt.anchorMax = new Vector2(0.5f,1);
			rt.pivot = new Vector2(0.5f,1);
			
			rt.localPosition = new Vector3(0,(0+CountRecords-1)*-rowHeight,0);
			
			rowControl rc = newEntity.GetComponent<rowControl>();
			
			rc.SetText(text);
			rc.SetImage(new Texture[]{image});
			
			for(int i =0 ; i< rc.buttons.Length;i++)
			{
				
				// Copied to a local so each listener keeps its own action; a lambda capturing
				// action[i] would share the loop variable and see its final value.
				System.Action ac = action[i];
				
				rc.buttons[i].onClick.AddListener(() => {
					
					ac();
				});
			}
			
			if(CountRecords == MaximumRecords)
			{
				HideFetchButton();
			}
			
			return rc;
			
			
			
			
		}catch{
			
			CountRecords --;
			rtc.sizeDelta = new Vector2(rtc.rect.width, CountRecords* rowHeight+firstHeightSize);
			return null;
			
		}
	}
	/// <summary>
	/// Hides the fetch button and takes firstHeightSize off the current content height, e.g. 220 -
	/// 100 = 120, leaving only the rows' height.
	/// </summary>
	public void HideFetchButton(){
		
		float contentHeight =ScrollContent.GetComponent<RectTransform>().rect.height;
		
		FetchRecordsButton.gameObject.SetActive(false);
		
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		
		rt.sizeDelta = new Vector2(rt.rect.width,contentHeight-firstHeightSize);
	}



	/// <summary>
	/// The message goes through Fa.faConvert, as the fetch caption does, before the panel is shown.
	/// </summary>
	public void ShowMessage(string Message){

		txtMessage.text = Fa.faConvert (Message);
		MessagePanel.SetActive (true);

	}

	public void HideMessage(){
		
		MessagePanel.SetActive (false);
		
	}
}
