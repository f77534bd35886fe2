/*
 * Runs a timed tile-merging game on a four-by-four grid of UI buttons, where each cell holds a
 * level and one of three colours. Awake binds every cell to its scene objects by name and gives it
 * a level-1 tile of random colour, and Start wires each cell's click to its own adder method along
 * with the restart button and the high-score label. Each adder works in two clicks: the first
 * stores the chosen tile's level and colour and flags that cell, and a second click on a different
 * cell with the same level and colour raises that cell's level, adds points and seconds, and sets
 * the shared added flag. Update counts the clock down, refreshes the labels and calls
 * replacement(), which rerolls every flagged cell only while added is set and then clears added.
 * When the clock reaches zero the game over canvas is shown and the sixteen cell buttons are
 * disabled, and checkScore keeps the best score in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// All game state lives on this one component: the clock, the score, the pending selection and the
/// sixteen cells. The adders, replacement() and Update share that state, so the order in which they
/// read and write the flags matters.
/// </summary>
public class Combiner : MonoBehaviour
{
    //Variables Here
    private float time = 30;
    /// <summary>
    /// True between the first and second click of a merge attempt. Each adder checks it to decide
    /// whether this click selects a tile or tries to merge onto one, and every second click clears
    /// it, whether or not the merge succeeded.
    /// </summary>
    private bool adding = false;
    /// <summary>
    /// Set only by a successful second click. It tells the next replacement() call to act on the
    /// flagged cells, and replacement() clears it at the end of every frame, so a failed attempt
    /// never leaves it set.
    /// </summary>
    private bool added = false;
    /// <summary>
    /// Running score. Each successful merge adds 100, and a merge that lifts a tile from level 3
    /// adds a further 100.
    /// </summary>
    private int points = 0;
    //Declare bool values for the buttons
    private bool replaceA1 = true;
    /// <summary>
    /// One flag per cell. A flag marks that cell to be rerolled to a fresh level-1 tile on the next
    /// replacement() call that sees added set. The true initial values do not last: Awake clears
    /// every flag after building its cell. A first click sets only the clicked cell's flag and
    /// clears the other fifteen. The flag on the first cell is also what stops that same cell being
    /// merged onto itself.
    /// </summary>
    private bool replaceA2 = true;
    private bool replaceA3 = true;
    private bool replaceA4 = true;
    private bool replaceB1 = true;
    private bool replaceB2 = true;
    private bool replaceB3 = true;
    private bool replaceB4 = true;
    private bool replaceC1 = true;
    private bool replaceC2 = true;
    private bool replaceC3 = true;
    private bool replaceC4 = true;
    private bool replaceD1 = true;
    private bool replaceD2 = true;
    private bool replaceD3 = true;
    private bool replaceD4 = true;
    
    /// <summary>
    /// The serialized text, canvas and button references are assigned in the Inspector rather than
    /// looked up by name like the cells. Without them, Awake, Start or Update would throw when they
    /// first touch them.
    /// </summary>
    [SerializeField] TMP_Text pointstext;
    [SerializeField] TMP_Text timetext;
    /// <summary>
    /// A Canvas, not a text component. Showing or hiding it toggles the Canvas component's enabled
    /// flag, which hides everything drawn by that canvas.
    /// </summary>
    [SerializeField] Canvas gameovertext;
    /// <summary>
    /// Shows the state of the current attempt: which cell is selected, then "Let's Go!" after a
    /// merge or "Invalid" after a rejected one.
    /// </summary>
    [SerializeField] TMP_Text selectiontext;
    /// <summary>
    /// Filled from the "HighScore" PlayerPrefs key in Start and again by every checkScore() call.
    /// </summary>
    [SerializeField] TMP_Text highscoretext;
    /// <summary>
    /// Bound to Reset in Start, which reloads the scene.
    /// </summary>
    [SerializeField] Button restartbutton;
    //Holders
    private int holdlevel;
    /// <summary>
    /// holdlevel and holdcolor are a snapshot of the first-clicked tile. The second click compares
    /// its own cell against this snapshot, so the first cell itself is never reread during the
    /// merge.
    /// </summary>
    private int holdcolor;

    //Buttonclass Variables
    public buttonclass a1;
    /// <summary>
    /// Sixteen cells named by row letter A to D and column digit 1 to 4. They are public, but Awake
    /// replaces whatever is in them with new instances bound to the scene objects.
    /// </summary>
    public buttonclass a2;
    public buttonclass a3;
    public buttonclass a4;
    public buttonclass b1;
    public buttonclass b2;
    public buttonclass b3;
    public buttonclass b4;
    public buttonclass c1;
    public buttonclass c2;
    public buttonclass c3;
    public buttonclass c4;
    public buttonclass d1;
    public buttonclass d2;
    public buttonclass d3;
    public buttonclass d4;

    //buttonclass
    public class buttonclass
    {
        //Declaring UI Components
        public Button button;
        /// <summary>
        /// The Image on the same GameObject as the Button. Its colour is the tile's visible colour
        /// and is set from the color code in each switch.
        /// </summary>
        public Image colordisplay;
        /// <summary>
        /// A separate child-named text object, "A1Text" for A1 and so on. Update rewrites it from
        /// buttonlevel every frame.
        /// </summary>
        public TMP_Text text;

        /// <summary>
        /// Starts at 1 and rises by one per merge onto this cell. It can reach 4, but that cell is
        /// flagged in the same click, so the next replacement() call puts it back to 1.
        /// </summary>
        public int buttonlevel;
        /// <summary>
        /// Colour code 1, 2 or 3, shown as red, green or blue by the switches in Awake and
        /// replacement(). Two tiles can merge only if both this code and buttonlevel match.
        /// </summary>
        public int color;
    }

    //Before Start
    private void Awake()
    {
        
        // Hides the game over canvas before the first frame. Update shows it again only once the
        // clock reaches zero.
        gameovertext.enabled = false;

        //Call them in Order
        //First Row
        //A1
        a1 = new buttonclass();

        // GameObject.Find only returns active objects with exactly this name and returns null
        // otherwise. A renamed or inactive cell makes this line throw a NullReferenceException,
        // and Awake stops before the remaining cells are built.
        a1.button = GameObject.Find("A1").GetComponent<Button>();
        // Looks up the same "A1" object as the Button line, so the Image here is the button's own
        // background graphic.
        a1.colordisplay = GameObject.Find("A1").GetComponent<Image>();
        // The label is found by its own name, so it does not have to be a direct child of the
        // button for the lookup to succeed.
        a1.text = GameObject.Find("A1Text").GetComponent<TMP_Text>();

        // Every tile begins at level 1, so the first merges on a fresh board are always 1 onto 1.
        a1.buttonlevel = 1;
        // The integer overload of Random.Range excludes its upper bound, so this yields 1, 2 or 3.
        // That is exactly the three cases the switch below handles.
        a1.color = UnityEngine.Random.Range(1, 4);
        a1.text.text = a1.buttonlevel.ToString();
        // Maps the colour code to the display colour. Because the range above only produces 1 to
        // 3, one of the three cases always matches. If the range were widened, unmatched codes
        // would leave the Image at its scene colour.
        switch (a1.color)
        {
            case 1:
                a1.colordisplay.color = Color.red;
                break;

            case 2:
                a1.colordisplay.color = Color.green;
                break;
            case 3:
                a1.colordisplay.color = Color.blue;
                break;
        }
        // Clears the cell's replace flag after setup, so replacement() does not reroll the tile
        // that was just built.
        replaceA1 = false;


        //A2
        a2 = new buttonclass();

        // A2 repeats the A1 setup with its own object names "A2" and "A2Text". The same name and
        // active-object rules apply to every cell below.
        a2.button = GameObject.Find("A2").GetComponent<Button>();
        a2.colordisplay = GameObject.Find("A2").GetComponent<Image>();
        a2.text = GameObject.Find("A2Text").GetComponent<TMP_Text>();

        a2.buttonlevel = 1;
        a2.color = UnityEngine.Random.Range(1, 4);
        // Writes the starting level to the label right away. Update would otherwise leave it
        // showing scene text until the first frame runs.
        a2.text.text = a2.buttonlevel.ToString();
        switch (a2.color)
        {
            case 1:
                a2.colordisplay.color = Color.red;
                break;
            case 2:
                a2.colordisplay.color = Color.green;
                break;
            case 3:
                a2.colordisplay.color = Color.blue;
                break;
        }
        // As with every cell, the flag is cleared only after the cell is fully built.
        replaceA2 = false;

        //A3
        a3 = new buttonclass();

        // A3 is bound and rolled the same way. Each cell calls Random.Range on its own, so any mix
        // of colours across the board is possible, including a whole row of one colour.
        a3.button = GameObject.Find("A3").GetComponent<Button>();
        a3.colordisplay = GameObject.Find("A3").GetComponent<Image>();
        a3.text = GameObject.Find("A3Text").GetComponent<TMP_Text>();

        a3.buttonlevel = 1;
        a3.color = UnityEngine.Random.Range(1, 4);
        a3.text.text = a3.buttonlevel.ToString();
        switch (a3.color)
        {
            case 1:
                a3.colordisplay.color = Color.red;
                break;
            case 2:
                a3.colordisplay.color = Color.green;
                break;
            case 3:
                a3.colordisplay.color = Color.blue;
                break;
        }
        // Clearing the flag here completes the first row.
        replaceA3 = false;

        //A4
        a4 = new buttonclass();

        // A4 closes the first row. Its lookups follow the same pattern, with "A4" for the Button
        // and Image and "A4Text" for the label.
        a4.button = GameObject.Find("A4").GetComponent<Button>();
        a4.colordisplay = GameObject.Find("A4").GetComponent<Image>();
        a4.text = GameObject.Find("A4Text").GetComponent<TMP_Text>();

        a4.buttonlevel = 1;
        a4.color = UnityEngine.Random.Range(1, 4);
        a4.text.text = a4.buttonlevel.ToString();
        switch (a4.color)
        {
            case 1:
                a4.colordisplay.color = Color.red;
                break;
            case 2:
                a4.colordisplay.color = Color.green;
                break;
            case 3:
                a4.colordisplay.color = Color.blue;
                break;
        }
        replaceA4 = false;

        //Second Row
        //B1
        b1 = new buttonclass();

        // The second row starts here. B1 is built exactly like the A cells, and its objects are
        // named "B1" and "B1Text".
        b1.button = GameObject.Find("B1").GetComponent<Button>();
        b1.colordisplay = GameObject.Find("B1").GetComponent<Image>();
        b1.text = GameObject.Find("B1Text").GetComponent<TMP_Text>();

        b1.buttonlevel = 1;
        b1.color = UnityEngine.Random.Range(1, 4);
        b1.text.text = b1.buttonlevel.ToString();
        switch (b1.color)
        {
            case 1:
                b1.colordisplay.color = Color.red;
                break;
            case 2:
                b1.colordisplay.color = Color.green;
                break;
            case 3:
                b1.colordisplay.color = Color.blue;
                break;
        }
        // Clears B1's flag so the first replacement() pass leaves this tile untouched.
        replaceB1 = false;

        //B2
        b2 = new buttonclass();

        // B2 follows the same lookup and random-colour steps as the cells above.
        b2.button = GameObject.Find("B2").GetComponent<Button>();
        b2.colordisplay = GameObject.Find("B2").GetComponent<Image>();
        b2.text = GameObject.Find("B2Text").GetComponent<TMP_Text>();

        b2.buttonlevel = 1;
        b2.color = UnityEngine.Random.Range(1, 4);
        b2.text.text = b2.buttonlevel.ToString();
        switch (b2.color)
        {
            case 1:
                b2.colordisplay.color = Color.red;
                break;
            case 2:
                b2.colordisplay.color = Color.green;
                break;
            case 3:
                b2.colordisplay.color = Color.blue;
                break;
        }
        replaceB2 = false;

        //B3
        b3 = new buttonclass();

        // B3 follows the same steps. A missing "B3" object would stop Awake here and leave B3
        // through D4 null.
        b3.button = GameObject.Find("B3").GetComponent<Button>();
        b3.colordisplay = GameObject.Find("B3").GetComponent<Image>();
        b3.text = GameObject.Find("B3Text").GetComponent<TMP_Text>();

        b3.buttonlevel = 1;
        b3.color = UnityEngine.Random.Range(1, 4);
        b3.text.text = b3.buttonlevel.ToString();
        switch (b3.color)
        {
            case 1:
                b3.colordisplay.color = Color.red;
                break;
            case 2:
                b3.colordisplay.color = Color.green;
                break;
            case 3:
                b3.colordisplay.color = Color.blue;
                break;
        }
        replaceB3 = false;

        //B4
        b4 = new buttonclass();

        // B4 closes the second row with the same setup.
        b4.button = GameObject.Find("B4").GetComponent<Button>();
        b4.colordisplay = GameObject.Find("B4").GetComponent<Image>();
        b4.text = GameObject.Find("B4Text").GetComponent<TMP_Text>();

        b4.buttonlevel = 1;
        b4.color = UnityEngine.Random.Range(1, 4);
        b4.text.text = b4.buttonlevel.ToString();
        switch (b4.color)
        {
            case 1:
                b4.colordisplay.color = Color.red;
                break;
            case 2:
                b4.colordisplay.color = Color.green;
                break;
            case 3:
                b4.colordisplay.color = Color.blue;
                break;
        }
        replaceB4 = false;

        //Third Row
        //C1
        c1 = new buttonclass();

        // The third row starts with C1, looked up as "C1" and "C1Text".
        c1.button = GameObject.Find("C1").GetComponent<Button>();
        c1.colordisplay = GameObject.Find("C1").GetComponent<Image>();
        c1.text = GameObject.Find("C1Text").GetComponent<TMP_Text>();

        c1.buttonlevel = 1;
        c1.color = UnityEngine.Random.Range(1, 4);
        c1.text.text = c1.buttonlevel.ToString();
        switch (c1.color)
        {
            case 1:
                c1.colordisplay.color = Color.red;
                break;
            case 2:
                c1.colordisplay.color = Color.green;
                break;
            case 3:
                c1.colordisplay.color = Color.blue;
                break;
        }
        replaceC1 = false;

        //C2
        c2 = new buttonclass();

        // C2 is set up like every other cell: level 1 and a colour code of 1 to 3.
        c2.button = GameObject.Find("C2").GetComponent<Button>();
        c2.colordisplay = GameObject.Find("C2").GetComponent<Image>();
        c2.text = GameObject.Find("C2Text").GetComponent<TMP_Text>();

        c2.buttonlevel = 1;
        c2.color = UnityEngine.Random.Range(1, 4);
        c2.text.text = c2.buttonlevel.ToString();
        switch (c2.color)
        {
            case 1:
                c2.colordisplay.color = Color.red;
                break;
            case 2:
                c2.colordisplay.color = Color.green;
                break;
            case 3:
                c2.colordisplay.color = Color.blue;
                break;
        }
        replaceC2 = false;

        //C3
        c3 = new buttonclass();

        // C3 gets the same setup, including its own colour roll.
        c3.button = GameObject.Find("C3").GetComponent<Button>();
        c3.colordisplay = GameObject.Find("C3").GetComponent<Image>();
        c3.text = GameObject.Find("C3Text").GetComponent<TMP_Text>();

        c3.buttonlevel = 1;
        c3.color = UnityEngine.Random.Range(1, 4);
        c3.text.text = c3.buttonlevel.ToString();
        switch (c3.color)
        {
            case 1:
                c3.colordisplay.color = Color.red;
                break;
            case 2:
                c3.colordisplay.color = Color.green;
                break;
            case 3:
                c3.colordisplay.color = Color.blue;
                break;
        }
        replaceC3 = false;

        //C4
        c4 = new buttonclass();

        // C4 closes the third row.
        c4.button = GameObject.Find("C4").GetComponent<Button>();
        c4.colordisplay = GameObject.Find("C4").GetComponent<Image>();
        c4.text = GameObject.Find("C4Text").GetComponent<TMP_Text>();

        c4.buttonlevel = 1;
        c4.color = UnityEngine.Random.Range(1, 4);
        c4.text.text = c4.buttonlevel.ToString();
        switch (c4.color)
        {
            case 1:
                c4.colordisplay.color = Color.red;
                break;
            case 2:
                c4.colordisplay.color = Color.green;
                break;
            case 3:
                c4.colordisplay.color = Color.blue;
                break;
        }
        replaceC4 = false;

        //Fourth Row
        //D1
        d1 = new buttonclass();

        // The fourth row starts with D1, looked up as "D1" and "D1Text".
        d1.button = GameObject.Find("D1").GetComponent<Button>();
        d1.colordisplay = GameObject.Find("D1").GetComponent<Image>();
        d1.text = GameObject.Find("D1Text").GetComponent<TMP_Text>();

        d1.buttonlevel = 1;
        d1.color = UnityEngine.Random.Range(1, 4);
        d1.text.text = d1.buttonlevel.ToString();
        switch (d1.color)
        {
            case 1:
                d1.colordisplay.color = Color.red;
                break;
            case 2:
                d1.colordisplay.color = Color.green;
                break;
            case 3:
                d1.colordisplay.color = Color.blue;
                break;
        }
        replaceD1 = false;

        //D2
        d2 = new buttonclass();

        // D2 is bound and rolled the same way.
        d2.button = GameObject.Find("D2").GetComponent<Button>();
        d2.colordisplay = GameObject.Find("D2").GetComponent<Image>();
        d2.text = GameObject.Find("D2Text").GetComponent<TMP_Text>();

        d2.buttonlevel = 1;
        d2.color = UnityEngine.Random.Range(1, 4);
        d2.text.text = d2.buttonlevel.ToString();
        switch (d2.color)
        {
            case 1:
                d2.colordisplay.color = Color.red;
                break;
            case 2:
                d2.colordisplay.color = Color.green;
                break;
            case 3:
                d2.colordisplay.color = Color.blue;
                break;
        }
        replaceD2 = false;

        //D3
        d3 = new buttonclass();

        // D3 is bound and rolled the same way.
        d3.button = GameObject.Find("D3").GetComponent<Button>();
        d3.colordisplay = GameObject.Find("D3").GetComponent<Image>();
        d3.text = GameObject.Find("D3Text").GetComponent<TMP_Text>();

        d3.buttonlevel = 1;
        d3.color = UnityEngine.Random.Range(1, 4);
        d3.text.text = d3.buttonlevel.ToString();
        switch (d3.color)
        {
            case 1:
                d3.colordisplay.color = Color.red;
                break;
            case 2:
                d3.colordisplay.color = Color.green;
                break;
            case 3:
                d3.colordisplay.color = Color.blue;
                break;
        }
        replaceD3 = false;

        //D4
        d4 = new buttonclass();

        // D4 is the last cell. Start relies on all sixteen being built here, because it
        // dereferences every cell's button without checking for null.
        d4.button = GameObject.Find("D4").GetComponent<Button>();
        d4.colordisplay = GameObject.Find("D4").GetComponent<Image>();
        d4.text = GameObject.Find("D4Text").GetComponent<TMP_Text>();

        d4.buttonlevel = 1;
        d4.color = UnityEngine.Random.Range(1, 4);
        d4.text.text = d4.buttonlevel.ToString();
        switch (d4.color)
        {
            case 1:
                d4.colordisplay.color = Color.red;
                break;
            case 2:
                d4.colordisplay.color = Color.green;
                break;
            case 3:
                d4.colordisplay.color = Color.blue;
                break;
        }
        // With this flag cleared, every replace flag is false when Awake returns, whatever its
        // field initialiser said.
        replaceD4 = false;

    }


    /// <summary>
    /// Unity runs Start after this object's Awake, so all sixteen cell objects and their buttons
    /// exist by the time the listeners are attached.
    /// </summary>
    void Start()
    {
        //BUTTON HANDLING
        //Row 1
        a1.button.onClick.AddListener(A1Adder);
        // Each cell gets its own adder method. Each adder reads and writes only its own cell's
        // fields and flag, plus the shared selection state.
        a2.button.onClick.AddListener(A2Adder);
        a3.button.onClick.AddListener(A3Adder);
        a4.button.onClick.AddListener(A4Adder);
        //Row 2
        b1.button.onClick.AddListener(B1Adder);
        b2.button.onClick.AddListener(B2Adder);
        b3.button.onClick.AddListener(B3Adder);
        b4.button.onClick.AddListener(B4Adder);
        //Row 3
        c1.button.onClick.AddListener(C1Adder);
        c2.button.onClick.AddListener(C2Adder);
        c3.button.onClick.AddListener(C3Adder);
        c4.button.onClick.AddListener(C4Adder);
        //Row 4
        d1.button.onClick.AddListener(D1Adder);
        d2.button.onClick.AddListener(D2Adder);
        d3.button.onClick.AddListener(D3Adder);
        d4.button.onClick.AddListener(D4Adder);

        //Restart
        restartbutton.onClick.AddListener(Reset);

        // Reads the stored best score, using 0 when the key has never been written, so the label
        // is correct before any click calls checkScore().
        highscoretext.text = string.Format("High Score: {0}", PlayerPrefs.GetInt("HighScore", 0));

        //Actual Time
        timetext.text = time.ToString("0.00");

        // Shows the starting score of 0 before the first Update.
        pointstext.text = points.ToString();
    }

    /// <summary>
    /// Each frame does these steps in order: tick the clock, redraw the time and score, show game
    /// over if time has run out, redraw every level label, then apply any pending replacement.
    /// Because the labels are drawn before replacement(), a rerolled tile's new level appears on
    /// the following frame.
    /// </summary>
    void Update()
    {
        //Countdown
        if (time > 0)
        {
            // The clock only ticks while positive. The last subtraction can overshoot below zero,
            // after which it stops. Each merge adds 0.75 seconds, so the clock is 30 seconds plus
            // 0.75 for every successful merge. For example, with 5.00 seconds left, one merge
            // leaves 5.75.
            time -= Time.deltaTime;
        }
        // Formats the clock with two decimals, for example 12.3456 becomes "12.35".
        timetext.text = time.ToString("0.00");
        pointstext.text = points.ToString();

        //GAMEOVER
        if (time <= 0)
        {
            // Once the clock is at or below zero, gameover() is called again on every frame. It
            // only sets enabled flags, so repeating it has no further effect. Update keeps
            // running, so the labels and replacement() still update afterwards.
            gameover();
        }

        // Every level label is rewritten each frame from buttonlevel. This is the only place
        // levels changed by the adders or by replacement() reach the screen after Awake.
        a1.text.text = a1.buttonlevel.ToString();
        a2.text.text = a2.buttonlevel.ToString();
        a3.text.text = a3.buttonlevel.ToString();
        a4.text.text = a4.buttonlevel.ToString();
        b1.text.text = b1.buttonlevel.ToString();
        b2.text.text = b2.buttonlevel.ToString();
        b3.text.text = b3.buttonlevel.ToString();
        b4.text.text = b4.buttonlevel.ToString();
        c1.text.text = c1.buttonlevel.ToString();
        c2.text.text = c2.buttonlevel.ToString();
        c3.text.text = c3.buttonlevel.ToString();
        c4.text.text = c4.buttonlevel.ToString();
        d1.text.text = d1.buttonlevel.ToString();
        d2.text.text = d2.buttonlevel.ToString();
        d3.text.text = d3.buttonlevel.ToString();
        d4.text.text = d4.buttonlevel.ToString();

        //Replace
        replacement();
    }

    /// <summary>
    /// Click handler for A1. It is the template for the other fifteen adders, which differ only in
    /// the cell they touch and the flag they set. The first click snapshots the tile and flags it.
    /// The second click validates and applies the merge onto the clicked cell. Both paths end in
    /// checkScore().
    /// </summary>
    void A1Adder()
    {
        // The adding flag is shared by all sixteen adders. The first click in a pair can be on any
        // cell, and so can the second.
        if (!adding)
        {
            // Snapshot of the source tile. The target's level and colour must equal these values
            // on the second click.
            holdlevel = a1.buttonlevel;
            holdcolor = a1.color;
            adding = true;
            // Flags A1, the source cell. After a successful merge this flag lets replacement()
            // reroll the tile that was merged away. It also makes a second click on A1 itself fail
            // the !replaceA1 test.
            replaceA1 = true;
            // Written to the Unity console on every first click, whichever cell is clicked.
            Debug.Log("First Click");
            // Tells the player which cell is now held, until the second click replaces the text.
            selectiontext.text = "A1 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA2 = false;
            // Together with the unnumbered line above, this clears every other cell's flag. That
            // drops any flag left over from a rejected attempt, so only the new source cell is
            // marked.
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // The merge is valid only when the target matches the held level and colour and is not
            // the source itself. Example: A1 is held as level 2 red, then B3 is clicked and is
            // level 2 red with its flag false, so the merge goes ahead. Clicking A1 twice fails,
            // because replaceA1 was set by the first click.
            if (holdlevel == a1.buttonlevel && holdcolor == a1.color && !replaceA1)
            {
                // Arms replacement(). From this point on, the held source cell, and the target if
                // it is flagged below, will be rerolled.
                added = true;
                // Levels 1 and 2 simply go up by one. A merge onto a level-3 tile takes the else
                // branch.
                if (a1.buttonlevel < 3)
                {
                    a1.buttonlevel += 1;
                }
                else
                {
                    // Level 3 becomes 4, and the target is flagged too. The same replacement()
                    // pass that rerolls the source therefore also resets this cell to a fresh
                    // level-1 tile, so level 4 never stays on the board.
                    a1.buttonlevel += 1;
                    replaceA1 = true;
                    // Bonus for completing a level-3 merge. With the 100 below, it totals 200. For
                    // example, merging two level-3 blue tiles raises the score from 500 to 700.
                    points += 100;
                }
                // Every valid merge scores 100, whatever the level.
                points += 100;
                // Every valid merge adds three quarters of a second, even while the clock is still
                // high.
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                // A mismatched or same-cell second click changes no tile or score and leaves added
                // false. The source flag stays set but has no effect, and the next first click
                // clears it.
                selectiontext.text = "Invalid";
            }
            // Ends the attempt either way, so the next click on any cell starts a new selection.
            adding = false;
        }

        // Runs on first clicks too. Points do not change then, so at most the label is redrawn
        // with the same value.
        checkScore();
    }

    /// <summary>
    /// Same two-click logic as A1Adder, applied to A2 and replaceA2.
    /// </summary>
    void A2Adder()
    {
        if (!adding)
        {
            holdlevel = a2.buttonlevel;
            holdcolor = a2.color;
            adding = true;
            // A2 becomes the source cell, and its flag both blocks a self-merge and marks it for
            // the reroll.
            replaceA2 = true;
            Debug.Log("First Click");
            selectiontext.text = "A2 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // The target test compares A2 against the snapshot taken by whichever adder ran first,
            // so a merge from any cell onto A2 is handled here.
            if (holdlevel == a2.buttonlevel && holdcolor == a2.color && !replaceA2)
            {
                added = true;
                if (a2.buttonlevel < 3)
                {
                    a2.buttonlevel += 1;
                }
                else
                {
                    a2.buttonlevel += 1;
                    replaceA2 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// A3's handler, identical in structure. The 100-point and 0.75-second rewards are repeated in
    /// each adder, so changing them means editing all sixteen.
    /// </summary>
    void A3Adder()
    {
        if (!adding)
        {
            holdlevel = a3.buttonlevel;
            holdcolor = a3.color;
            adding = true;
            replaceA3 = true;
            Debug.Log("First Click");
            selectiontext.text = "A3 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // A3 accepts the merge only when it matches the held level and colour and was not
            // itself the first click.
            if (holdlevel == a3.buttonlevel && holdcolor == a3.color && !replaceA3)
            {
                added = true;
                if (a3.buttonlevel < 3)
                {
                    a3.buttonlevel += 1;
                }
                else
                {
                    a3.buttonlevel += 1;
                    replaceA3 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// A4's handler. Like the others, it ends with checkScore() on both paths.
    /// </summary>
    void A4Adder()
    {
        if (!adding)
        {
            holdlevel = a4.buttonlevel;
            holdcolor = a4.color;
            adding = true;
            replaceA4 = true;
            Debug.Log("First Click");
            selectiontext.text = "A4 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same level, colour and not-the-source test, applied to A4.
            if (holdlevel == a4.buttonlevel && holdcolor == a4.color && !replaceA4)
            {
                added = true;
                if (a4.buttonlevel < 3)
                {
                    a4.buttonlevel += 1;
                }
                else
                {
                    a4.buttonlevel += 1;
                    replaceA4 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    //Row 2
    void B1Adder()
    {
        // B1's handler starts the second row of adders. The first click here clears fifteen flags
        // and sets only replaceB1.
        if (!adding)
        {
            holdlevel = b1.buttonlevel;
            holdcolor = b1.color;
            adding = true;
            replaceB1 = true;
            Debug.Log("First Click");
            selectiontext.text = "B1 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // For example, if B1 is level 1 green and green level 1 is held, B1 becomes level 2,
            // the score rises by 100 and the source cell is rerolled.
            if (holdlevel == b1.buttonlevel && holdcolor == b1.color && !replaceB1)
            {
                added = true;
                if (b1.buttonlevel < 3)
                {
                    b1.buttonlevel += 1;
                }
                else
                {
                    b1.buttonlevel += 1;
                    replaceB1 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// B2's handler follows the same two-click sequence.
    /// </summary>
    void B2Adder()
    {
        if (!adding)
        {
            holdlevel = b2.buttonlevel;
            holdcolor = b2.color;
            adding = true;
            replaceB2 = true;
            Debug.Log("First Click");
            selectiontext.text = "B2 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on B2. A colour match alone is not enough; the levels must be equal
            // as well.
            if (holdlevel == b2.buttonlevel && holdcolor == b2.color && !replaceB2)
            {
                added = true;
                if (b2.buttonlevel < 3)
                {
                    b2.buttonlevel += 1;
                }
                else
                {
                    b2.buttonlevel += 1;
                    replaceB2 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// B3's handler follows the same pattern.
    /// </summary>
    void B3Adder()
    {
        if (!adding)
        {
            holdlevel = b3.buttonlevel;
            holdcolor = b3.color;
            adding = true;
            replaceB3 = true;
            Debug.Log("First Click");
            selectiontext.text = "B3 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // B3 passes only when both values match the snapshot and its own flag is still false.
            if (holdlevel == b3.buttonlevel && holdcolor == b3.color && !replaceB3)
            {
                added = true;
                if (b3.buttonlevel < 3)
                {
                    b3.buttonlevel += 1;
                }
                else
                {
                    b3.buttonlevel += 1;
                    replaceB3 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// B4's handler closes the second row.
    /// </summary>
    void B4Adder()
    {
        if (!adding)
        {
            holdlevel = b4.buttonlevel;
            holdcolor = b4.color;
            adding = true;
            replaceB4 = true;
            Debug.Log("First Click");
            selectiontext.text = "B4 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test, now on B4.
            if (holdlevel == b4.buttonlevel && holdcolor == b4.color && !replaceB4)
            {
                added = true;
                if (b4.buttonlevel < 3)
                {
                    b4.buttonlevel += 1;
                }
                else
                {
                    b4.buttonlevel += 1;
                    replaceB4 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    //third row

    void C1Adder()
    {
        // C1's handler starts the third row with the same selection logic.
        if (!adding)
        {
            holdlevel = c1.buttonlevel;
            holdcolor = c1.color;
            adding = true;
            replaceC1 = true;
            Debug.Log("First Click");
            selectiontext.text = "C1 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // The merge test for C1. Merging a held level-3 tile here takes the 200-point branch
            // and flags both cells for the reroll.
            if (holdlevel == c1.buttonlevel && holdcolor == c1.color && !replaceC1)
            {
                added = true;
                if (c1.buttonlevel < 3)
                {
                    c1.buttonlevel += 1;
                }
                else
                {
                    c1.buttonlevel += 1;
                    replaceC1 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// C2's handler.
    /// </summary>
    void C2Adder()
    {
        if (!adding)
        {
            holdlevel = c2.buttonlevel;
            holdcolor = c2.color;
            adding = true;
            replaceC2 = true;
            Debug.Log("First Click");
            selectiontext.text = "C2 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on C2.
            if (holdlevel == c2.buttonlevel && holdcolor == c2.color && !replaceC2)
            {
                added = true;
                if (c2.buttonlevel < 3)
                {
                    c2.buttonlevel += 1;
                }
                else
                {
                    c2.buttonlevel += 1;
                    replaceC2 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// C3's handler.
    /// </summary>
    void C3Adder()
    {
        if (!adding)
        {
            holdlevel = c3.buttonlevel;
            holdcolor = c3.color;
            adding = true;
            replaceC3 = true;
            Debug.Log("First Click");
            selectiontext.text = "C3 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on C3.
            if (holdlevel == c3.buttonlevel && holdcolor == c3.color && !replaceC3)
            {
                added = true;
                if (c3.buttonlevel < 3)
                {
                    c3.buttonlevel += 1;
                }
                else
                {
                    c3.buttonlevel += 1;
                    replaceC3 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// C4's handler closes the third row.
    /// </summary>
    void C4Adder()
    {
        if (!adding)
        {
            holdlevel = c4.buttonlevel;
            holdcolor = c4.color;
            adding = true;
            replaceC4 = true;
            Debug.Log("First Click");
            selectiontext.text = "C4 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on C4.
            if (holdlevel == c4.buttonlevel && holdcolor == c4.color && !replaceC4)
            {
                added = true;
                if (c4.buttonlevel < 3)
                {
                    c4.buttonlevel += 1;
                }
                else
                {
                    c4.buttonlevel += 1;
                    replaceC4 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    //Fourth Row

    void D1Adder()
    {
        // D1's handler starts the fourth row.
        if (!adding)
        {
            holdlevel = d1.buttonlevel;
            holdcolor = d1.color;
            adding = true;
            replaceD1 = true;
            Debug.Log("First Click");
            selectiontext.text = "D1 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD2 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on D1.
            if (holdlevel == d1.buttonlevel && holdcolor == d1.color && !replaceD1)
            {
                added = true;
                if (d1.buttonlevel < 3)
                {
                    d1.buttonlevel += 1;
                }
                else
                {
                    d1.buttonlevel += 1;
                    replaceD1 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// D2's handler.
    /// </summary>
    void D2Adder()
    {
        if (!adding)
        {
            holdlevel = d2.buttonlevel;
            holdcolor = d2.color;
            adding = true;
            replaceD2 = true;
            Debug.Log("First Click");
            selectiontext.text = "D2 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD3 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on D2.
            if (holdlevel == d2.buttonlevel && holdcolor == d2.color && !replaceD2)
            {
                added = true;
                if (d2.buttonlevel < 3)
                {
                    d2.buttonlevel += 1;
                }
                else
                {
                    d2.buttonlevel += 1;
                    replaceD2 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// D3's handler.
    /// </summary>
    void D3Adder()
    {
        if (!adding)
        {
            holdlevel = d3.buttonlevel;
            holdcolor = d3.color;
            adding = true;
            replaceD3 = true;
            Debug.Log("First Click");
            selectiontext.text = "D3 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD4 = false;
        }
        else
        {
            // Same merge test on D3.
            if (holdlevel == d3.buttonlevel && holdcolor == d3.color && !replaceD3)
            {
                added = true;
                if (d3.buttonlevel < 3)
                {
                    d3.buttonlevel += 1;
                }
                else
                {
                    d3.buttonlevel += 1;
                    replaceD3 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        checkScore();
    }

    /// <summary>
    /// D4's handler, the last of the sixteen.
    /// </summary>
    void D4Adder()
    {
        if (!adding)
        {
            holdlevel = d4.buttonlevel;
            holdcolor = d4.color;
            adding = true;
            replaceD4 = true;
            Debug.Log("First Click");
            selectiontext.text = "D4 selected";

            //reset replacement values before a new button click adder occurs, resetting
            replaceA1 = false;
            replaceA2 = false;
            replaceA3 = false;
            replaceA4 = false;
            replaceB1 = false;
            replaceB2 = false;
            replaceB3 = false;
            replaceB4 = false;
            replaceC1 = false;
            replaceC2 = false;
            replaceC3 = false;
            replaceC4 = false;
            replaceD1 = false;
            replaceD2 = false;
            replaceD3 = false;
        }
        else
        {
            // Same merge test on D4.
            if (holdlevel == d4.buttonlevel && holdcolor == d4.color && !replaceD4)
            {
                added = true;
                if (d4.buttonlevel < 3)
                {
                    d4.buttonlevel += 1;
                }
                else
                {
                    d4.buttonlevel += 1;
                    replaceD4 = true;
                    points += 100;
                }
                points += 100;
                time += 0.75f;

                selectiontext.text = "Let's Go!";
            }
            else
            {
                selectiontext.text = "Invalid";
            }
            adding = false;
        }

        // As in every adder, the score is checked against the stored best after each click.
        checkScore();
    }

    //RestartButton
    public void Reset()
    {
        // Reloads the active scene by build index. Unity builds a new scene instance, so the
        // clock, score and board start over, while the PlayerPrefs high score is kept.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    //gameoversceen
    void gameover()
    {
        // Enabling the canvas brings the game over screen back after Awake hid it.
        gameovertext.enabled = true;

        //disable buttons
        a1.button.enabled = false;
        // Disabling each Button component stops it reacting to clicks. Because of this, no adder
        // can run once time is up and change the score or the clock.
        a2.button.enabled = false;
        a3.button.enabled = false;
        a4.button.enabled = false;
        b1.button.enabled = false;
        b2.button.enabled = false;
        b3.button.enabled = false;
        b4.button.enabled = false;
        c1.button.enabled = false;
        c2.button.enabled = false;
        c3.button.enabled = false;
        c4.button.enabled = false;
        d1.button.enabled = false;
        d2.button.enabled = false;
        d3.button.enabled = false;
        d4.button.enabled = false;
    }

    //replacement
    void replacement()
    {
        //A1
        if (replaceA1 && added)
        {
            // Entered only when this cell is flagged and a merge has just succeeded. The tile is
            // reset to level 1 and given a new random colour, and its new level reaches the label
            // on the next Update. Each of the sixteen blocks below follows the same steps.
            a1.buttonlevel = 1;
            // Same 1-to-3 roll as in Awake. The new colour can match the old one.
            a1.color = UnityEngine.Random.Range(1, 4);
            switch (a1.color)
            {
                case 1:
                    a1.colordisplay.color = Color.red;
                    break;
                case 2:
                    a1.colordisplay.color = Color.green;
                    break;
                case 3:
                    a1.colordisplay.color = Color.blue;
                    break;
            }
            // Clearing the flag stops a second reroll even if added were set again later.
            replaceA1 = false;
        }
        //A2
        if (replaceA2 && added)
        {
            // A2 is rerolled only when it was the source cell or a level-3 target that just
            // reached 4.
            a2.buttonlevel = 1;
            a2.color = UnityEngine.Random.Range(1, 4);
            switch (a2.color)
            {
                case 1:
                    a2.colordisplay.color = Color.red;
                    break;
                case 2:
                    a2.colordisplay.color = Color.green;
                    break;
                case 3:
                    a2.colordisplay.color = Color.blue;
                    break;
            }
            replaceA2 = false;
        }
        //A3
        if (replaceA3 && added)
        {
            a3.buttonlevel = 1;
            a3.color = UnityEngine.Random.Range(1, 4);
            switch (a3.color)
            {
                case 1:
                    a3.colordisplay.color = Color.red;
                    break;
                case 2:
                    a3.colordisplay.color = Color.green;
                    break;
                case 3:
                    a3.colordisplay.color = Color.blue;
                    break;
            }
            replaceA3 = false;
        }
        //A4
        if (replaceA4 && added)
        {
            a4.buttonlevel = 1;
            a4.color = UnityEngine.Random.Range(1, 4);
            switch (a4.color)
            {
                case 1:
                    a4.colordisplay.color = Color.red;
                    break;
                case 2:
                    a4.colordisplay.color = Color.green;
                    break;
                case 3:
                    a4.colordisplay.color = Color.blue;
                    break;
            }
            replaceA4 = false;
        }
        //B1
        if (replaceB1 && added)
        {
            // B1 is reset the same way when flagged during a successful merge.
            b1.buttonlevel = 1;
            b1.color = UnityEngine.Random.Range(1, 4);
            switch (b1.color)
            {
                case 1:
                    b1.colordisplay.color = Color.red;
                    break;
                case 2:
                    b1.colordisplay.color = Color.green;
                    break;
                case 3:
                    b1.colordisplay.color = Color.blue;
                    break;
            }
            replaceB1 = false;
        }
        //B2
        if (replaceB2 && added)
        {
            b2.buttonlevel = 1;
            b2.color = UnityEngine.Random.Range(1, 4);
            switch (b2.color)
            {
                case 1:
                    b2.colordisplay.color = Color.red;
                    break;
                case 2:
                    b2.colordisplay.color = Color.green;
                    break;
                case 3:
                    b2.colordisplay.color = Color.blue;
                    break;
            }
            replaceB2 = false;
        }
        //B3
        if (replaceB3 && added)
        {
            b3.buttonlevel = 1;
            b3.color = UnityEngine.Random.Range(1, 4);
            switch (b3.color)
            {
                case 1:
                    b3.colordisplay.color = Color.red;
                    break;
                case 2:
                    b3.colordisplay.color = Color.green;
                    break;
                case 3:
                    b3.colordisplay.color = Color.blue;
                    break;
            }
            replaceB3 = false;
        }
        //B4
        if (replaceB4 && added)
        {
            b4.buttonlevel = 1;
            b4.color = UnityEngine.Random.Range(1, 4);
            switch (b4.color)
            {
                case 1:
                    b4.colordisplay.color = Color.red;
                    break;
                case 2:
                    b4.colordisplay.color = Color.green;
                    break;
                case 3:
                    b4.colordisplay.color = Color.blue;
                    break;
            }
            replaceB4 = false;
        }
        //C1
        if (replaceC1 && added)
        {
            // C1 is reset the same way when flagged during a successful merge.
            c1.buttonlevel = 1;
            c1.color = UnityEngine.Random.Range(1, 4);
            switch (c1.color)
            {
                case 1:
                    c1.colordisplay.color = Color.red;
                    break;
                case 2:
                    c1.colordisplay.color = Color.green;
                    break;
                case 3:
                    c1.colordisplay.color = Color.blue;
                    break;
            }
            replaceC1 = false;
        }
        //C2
        if (replaceC2 && added)
        {
            c2.buttonlevel = 1;
            c2.color = UnityEngine.Random.Range(1, 4);
            switch (c2.color)
            {
                case 1:
                    c2.colordisplay.color = Color.red;
                    break;
                case 2:
                    c2.colordisplay.color = Color.green;
                    break;
                case 3:
                    c2.colordisplay.color = Color.blue;
                    break;
            }
            replaceC2 = false;
        }
        //C3
        if (replaceC3 && added)
        {
            c3.buttonlevel = 1;
            c3.color = UnityEngine.Random.Range(1, 4);
            switch (c3.color)
            {
                case 1:
                    c3.colordisplay.color = Color.red;
                    break;
                case 2:
                    c3.colordisplay.color = Color.green;
                    break;
                case 3:
                    c3.colordisplay.color = Color.blue;
                    break;
            }
            replaceC3 = false;
        }
        //C4
        if (replaceC4 && added)
        {
            c4.buttonlevel = 1;
            c4.color = UnityEngine.Random.Range(1, 4);
            switch (c4.color)
            {
                case 1:
                    c4.colordisplay.color = Color.red;
                    break;
                case 2:
                    c4.colordisplay.color = Color.green;
                    break;
                case 3:
                    c4.colordisplay.color = Color.blue;
                    break;
            }
            replaceC4 = false;
        }
        //D1
        if (replaceD1 && added)
        {
            // D1 is reset the same way when flagged during a successful merge.
            d1.buttonlevel = 1;
            d1.color = UnityEngine.Random.Range(1, 4);
            switch (d1.color)
            {
                case 1:
                    d1.colordisplay.color = Color.red;
                    break;
                case 2:
                    d1.colordisplay.color = Color.green;
                    break;
                case 3:
                    d1.colordisplay.color = Color.blue;
                    break;
            }
            replaceD1 = false;
        }
        //D2
        if (replaceD2 && added)
        {
            d2.buttonlevel = 1;
            d2.color = UnityEngine.Random.Range(1, 4);
            switch (d2.color)
            {
                case 1:
                    d2.colordisplay.color = Color.red;
                    break;
                case 2:
                    d2.colordisplay.color = Color.green;
                    break;
                case 3:
                    d2.colordisplay.color = Color.blue;
                    break;
            }
            replaceD2 = false;
        }
        //D3
        if (replaceD3 && added)
        {
            d3.buttonlevel = 1;
            d3.color = UnityEngine.Random.Range(1, 4);
            switch (d3.color)
            {
                case 1:
                    d3.colordisplay.color = Color.red;
                    break;
                case 2:
                    d3.colordisplay.color = Color.green;
                    break;
                case 3:
                    d3.colordisplay.color = Color.blue;
                    break;
            }
            replaceD3 = false;
        }
        //D4
        if (replaceD4 && added)
        {
            // D4 is the last cell checked in the reroll pass.
            d4.buttonlevel = 1;
            d4.color = UnityEngine.Random.Range(1, 4);
            switch (d4.color)
            {
                case 1:
                    d4.colordisplay.color = Color.red;
                    break;
                case 2:
                    d4.colordisplay.color = Color.green;
                    break;
                case 3:
                    d4.colordisplay.color = Color.blue;
                    break;
            }
            // After this pass, at most the source cell and one level-4 target have been rerolled
            // for a given merge.
            replaceD4 = false;
        }
        // Cleared every frame whether or not anything was rerolled, so a flag left set by a
        // rejected attempt cannot trigger a reroll later.
        added = false;
    }

    /// <summary>
    /// Keeps the stored best score at or above the current score and refreshes its label. It is
    /// called after every click, first or second.
    /// </summary>
    void checkScore()
    {
        // Only a strictly higher score is written, so equalling the record leaves the stored value
        // unchanged.
        if (points > PlayerPrefs.GetInt("HighScore", 0))
        {
            // PlayerPrefs keeps the value in memory and writes it to disk when the application
            // quits unless PlayerPrefs.Save is called.
            PlayerPrefs.SetInt("HighScore", points);
        }
        // Reads the stored value back rather than using points, so the label shows the record even
        // while the current score is below it.
        highscoretext.text = string.Format("High Score: {0}", PlayerPrefs.GetInt("HighScore", 0));
    }
}
