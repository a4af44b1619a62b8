/*
 * Shows short-lived text labels, such as chat bullets or numbers, that scroll across the screen,
 * and pools the labels for reuse. Add turns a value into an entry. A number merges into a
 * same-sign number added in the last second; anything else goes to Create, which takes a label
 * from mUnused or builds one, puts it on one of the row slots and gives it a target far to the
 * left. Update grows each label along scaleCurve and slides it toward its target. Thirty seconds
 * after its movementStart, Update returns the entry to the pool through Delete. Awake must fill
 * the row slots before any Add, and OnEnable and OnValidate keep a single font source in use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChatDanMu : MonoBehaviour
    {

        /// <summary>
        /// One live or pooled label with its timing; time is stamped from Time.realtimeSinceStartup
        /// each time the entry is created or reused.
        /// </summary>
        protected class Entry
        {
            public float time = 0f;
            public float stay = 0f;
            public float offset_y = 0f;
            public float offset_x = 0f;
            /// <summary>
            /// Running numeric total shown by the label. It stays 0 for text entries, so Add never
            /// merges a number into them.
            /// </summary>
            public float val = 0;
            public float dir = 1f;
            public UILabel label;
            /// <summary>
            /// Local position the label moves toward in Update: two screen widths left of the
            /// origin, on the label's row.
            /// </summary>
            public Vector3 targetPos;  
			
            /// <summary>
            /// Creation time plus stay; entries are sorted by it and expire 30 seconds after it.
            /// </summary>
            public float movementStart
            {
                get
                {
                    return time + stay;
                }
            }
        }

        [SerializeField][HideInInspector] UIFont font;										// Obsolete
        public UIFont bitmapFont;
        public Font trueTypeFont;
		
        public int fontSize = 16;
        public FontStyle fontStyle;
        public Color gradientTop = Color.white;
        public Color gradienBottom = new Color(0.7f, 0.7f, 0.7f);
        public bool applyGradient = false;
        public UILabel.Effect effect = UILabel.Effect.None;
        public Color effectColor = Color.black;

        
      
        public AnimationCurve offsetYCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0f), new Keyframe(3, 40) });
        public AnimationCurve offsetXCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0f), new Keyframe(3, 40) });
        public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe[] { new Keyframe(1, 1f), new Keyframe(3, 0f) });
        public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0f), new Keyframe(0.25f, 1f) });
        /// <summary>
        /// Entries on screen. Update and Delete remove from it, and Add keeps it sorted by
        /// movementStart, so the latest start sits at the end.
        /// </summary>
        List<Entry> mList = new List<Entry>();
        /// <summary>
        /// Pooled entries whose labels are inactive; Create takes from the end.
        /// </summary>
        List<Entry> mUnused = new List<Entry>();
        /// <summary>
        /// Row offsets filled in Awake: 0, -35, -70 and so on down to -210.
        /// </summary>
        List<int> mYPosList = new List<int>();
        int counter = 0;
        bool mUseDynamicFont = false;

        /// <summary>
        /// Slot picked last time, so getIndex can avoid putting two labels in a row on the same
        /// slot.
        /// </summary>
        int prevIndex = -1;
	
        /// <summary>
        /// Orders entries by ascending movementStart; List.Sort is unstable, so equal values keep
        /// no defined order.
        /// </summary>
        static int Comparison(Entry a, Entry b)
        {
             
            if (a.movementStart < b.movementStart) return -1;
            if (a.movementStart > b.movementStart) return 1;
            return 0;


        }
         
        /// <summary>
        /// True while at least one entry is live, including entries whose labels OnDisable switched
        /// off.
        /// </summary>
        public bool isVisible { get { return mList.Count > 0; } }

        /// <summary>
        /// Picks the font given to new labels: trueTypeFont first, then bitmapFont, then the legacy
        /// font field. Setting a Font or UIFont keeps only that one; any other value, null
        /// included, changes nothing.
        /// </summary>
        public Object ambigiousFont
        {
            get
            {
                if (trueTypeFont != null) return trueTypeFont;
                if (bitmapFont != null) return bitmapFont;
                return font;
            }
            set
            {
                if (value is Font)
                {
                    trueTypeFont = value as Font;
                    bitmapFont = null;
                    font = null;
                }
                else if (value is UIFont)
                {
                    bitmapFont = value as UIFont;
                    trueTypeFont = null;
                    font = null;
                }
            }
        }
		
       
        /// <summary>
        /// 创建文字
        /// </summary>
        /// <returns>The create.</returns>
        Entry Create()
        {
            // Reuse path: takes the last pooled entry, restamps its time and gives its label the
            // next depth so it draws above older labels. It then resets the row, start and target
            // positions. Colour, text, stay and val are left to the caller, and Add sets them
            // right after.
            if (mUnused.Count > 0)
            {
                Entry ent = mUnused[mUnused.Count - 1];
                mUnused.RemoveAt(mUnused.Count - 1);
                ent.time = Time.realtimeSinceStartup;
                ent.label.depth = NGUITools.CalculateNextDepth(gameObject);
                NGUITools.SetActive(ent.label.gameObject, true);
                ent.offset_y = mYPosList[getIndex()];
                ent.offset_x = 0;
                // Example: with Screen.width 1080 the label starts at x 360 and targets x -2160, a
                // trip of about 11.5 seconds at 220 units per second.
                ent.label.transform.localPosition = new Vector3(Screen.width /3, ent.offset_y , 0f);
                ent.targetPos = new Vector3(-1 * Screen.width - Screen.width , ent.offset_y, 0f);
                mList.Add(ent);
                return ent;
            }

            // New path: builds a label under this object with the configured font and style;
            // ResizeFreely lets it grow to fit its text.
            Entry e = new Entry();
            e.time = Time.realtimeSinceStartup;			
            e.label = NGUITools.AddWidget<UILabel>(gameObject);
            // counter grows only when a new label is built, not on reuse.
            e.label.name = counter.ToString();
            e.label.ambigiousFont = ambigiousFont ;
            e.label.fontSize = fontSize ;
            e.label.fontStyle = fontStyle;
            e.label.applyGradient = applyGradient;
            e.label.gradientTop = gradientTop;
            e.label.gradientBottom = gradienBottom;
            e.label.effectStyle = effect;
            e.label.effectColor = effectColor;
            e.label.overflowMethod = UILabel.Overflow.ResizeFreely;
            e.offset_y = mYPosList[getIndex()];
            e.targetPos = new Vector3(-1 * Screen.width - Screen.width , e.offset_y , 0f);
            // Starts nearly invisible so the label doesn't show at full size before Update applies
            // scaleCurve.
            e.label.cachedTransform.localScale = new Vector3(0.001f , 0.001f , 0.001f);
            e.label.transform.localPosition = new Vector3(Screen.width / 3, e.offset_y , 0f);
            mList.Add(e);
            counter++;
            return e;
        }

        /// <summary>
        /// 随机出现在7个位置上
        /// </summary>
        /// <returns>The index.</returns>
        int getIndex()
        {
            // Draws a random slot up to seven times and stops at the first one that differs from
            // prevIndex. If all seven draws repeat it, or only one slot exists, the repeat is
            // kept. With an empty mYPosList the returned 0 is out of range for the caller.
            int curIndex = 0;
            for(int i=0; i < 7 ; i ++ ){
                 curIndex = Random.Range(0, mYPosList.Count) ;
                 if(curIndex != prevIndex)
                     break;
            }
            prevIndex = curIndex ;
            return prevIndex;
        }


        /// <summary>
        /// Recycle thisEntry.
        /// </summary>
        void Delete(Entry ent)
        {
            // Moves the entry to the pool and hides its label; the label object is kept for reuse,
            // not destroyed.
            mList.Remove(ent);
            mUnused.Add(ent);
            NGUITools.SetActive(ent.label.gameObject, false);
        }
        /// <summary>
        /// 显示对应的文字
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="c">C.</param>
        /// <param name="stayDuration">Stay duration.</param>
        /// <param name="dir">Dir.</param>
        public void Add(object obj, Color c, float stayDuration, float dir)
        {
            // Does nothing while the component is disabled.
            if (enabled)
            {
                float time = Time.realtimeSinceStartup;

                // Determine a value
                bool val = false;
                float f = 0f;

                // Only boxed float and int count as numbers. Any other type, double included, is
                // shown as text through ToString, and a null obj reaches that ToString and throws.
                if (obj is float)
                {
                    val = true;
                    f = (float)obj;
                }
                else if (obj is int)
                {
                    val = true;
                    f = (int)obj;
                }

                // We're dealing with a numeric value
                if (val)
                {
                    // A numeric zero is dropped without a label.
                    if (f == 0f)
                        return;
					
                    // Scans from the end, the latest movementStart, for a numeric entry of the
                    // same sign made within the last second. The first match absorbs f and keeps
                    // its own time, stay and colour. Example: an entry at +5 made 0.4 s ago plus
                    // Add(3) reads +8, while Add(-3) would start a new entry reading -3.
                    for (int i = mList.Count; i > 0; )
                    {
                        Entry ent = mList[--i];
						
                        // If the entry is too old, it won't be joined
                        if (ent.time + 1f < time) continue;
						
                        if (ent.val != 0f)
                        {
                            if (ent.val < 0f && f < 0f)
                            {
                                ent.val += f;
                                ent.label.text = Mathf.RoundToInt(ent.val).ToString();
                                return;
                            }

                            if (ent.val > 0f && f > 0f)
                            {
                                ent.val += f;
                                ent.label.text = "+" + Mathf.RoundToInt(ent.val);
                                return;
                            }
                        }
                    }
                }

                Entry entry = Create();
                entry.dir = dir;
                entry.stay = stayDuration;
                entry.label.color = c;
                entry.val = f;

                if (val)
                {
                    // Negative numbers already carry their minus sign; zero can't reach here, so
                    // every other number gets a plus, e.g. 2.6 shows as +3.
                    entry.label.text = (f < 0f) ? Mathf.RoundToInt(entry.val).ToString() : "+" + Mathf.RoundToInt(entry.val);
                }
                else
                {
                    entry.label.text = obj.ToString();
                }

                // Re-sorting keeps the newest movementStart at the end, where the merge scan
                // starts.
                mList.Sort(Comparison);
            }
        }


        void Awake()
        {
			// Seven rows 35 units apart, from 0 down to -210.
			for(int  i = 0 ; i < 7 ; i ++){
			     mYPosList.Add(i * -35);
			}
		}

        
        void OnEnable()
        {
            // Moves a legacy font value into the current fields. A dynamic UIFont supplies its
            // TrueType font and style, and a bitmap one fills bitmapFont only if that is empty.
            // The legacy field is then cleared so this runs only once.
            if (this.font != null)
            {
                if (this.font.isDynamic)
                {
                    this.trueTypeFont = this.font.dynamicFont;
                    this.fontStyle = this.font.dynamicFontStyle;
                    this.mUseDynamicFont = true;
                }
                else if (this.bitmapFont == null)
                {
                    this.bitmapFont = this.font;
                    this.mUseDynamicFont = false;
                }
                this.font = null;
            }
        }

        void OnValidate()
        {
            // Inspector callback that leaves at most one font set. mUseDynamicFont holds the
            // current mode, so a newly assigned font wins. In bitmap mode a TrueType font replaces
            // the bitmap one; in dynamic mode an assigned bitmap font replaces the TrueType one,
            // or supplies its dynamic font, style and size if it is dynamic.
            Font fnt = this.trueTypeFont;
            UIFont fnt2 = this.bitmapFont;
            this.bitmapFont = null;
            this.trueTypeFont = null;
			
            if (fnt != null && (fnt2 == null || !this.mUseDynamicFont))
            {
                this.bitmapFont = null;
                this.trueTypeFont = fnt;
                this.mUseDynamicFont = true;
            }
            else if (fnt2 != null)
            {
                if (fnt2.isDynamic)
                {
                    this.trueTypeFont = fnt2.dynamicFont;
                    this.fontStyle = fnt2.dynamicFontStyle;
                    this.fontSize = fnt2.defaultSize;
                    this.mUseDynamicFont = true;
                }
                else
                {
                    this.bitmapFont = fnt2;
                    this.mUseDynamicFont = false;
                }
            }
            else
            {
                // Reached only when neither font is set, so both stay null.
                this.trueTypeFont = fnt;
                this.mUseDynamicFont = true;
            }
        }
		
        void OnDisable()
        {
            // Walks backwards so RemoveAt skips no entry. Labels that still exist are hidden but
            // stay in mList; entries whose label was destroyed are dropped.
            for (int i = mList.Count; i > 0; )
            {
                Entry ent = mList[--i];
				
                if (ent.label != null)
                {
                    ent.label.enabled = false;
                }
                else
                {
                    mList.RemoveAt(i);
                }
            }
        }
		
        void Update()
        {
            Entry ent;
            // Scale and expiry use real time, so they keep running when Time.timeScale is 0, while
            // the movement below uses Time.deltaTime and stops.
            float time = RealTime.time;
			 
            for (int i = mList.Count; i > 0; )
            {
                ent = mList[--i];
                // Scale follows time since creation, clamped at 0.001 so the label never collapses
                // to zero scale.
                float sc = scaleCurve.Evaluate(time - ent.time);
                if (sc < 0.001f)
                    sc = 0.001f;
                ent.label.cachedTransform.localScale = new Vector3(sc , sc , sc);

                // Once the entry has been shown long enough, recycle the label
                if (time > ent.movementStart + 30f )
                {
                    // Example: with stay 2, an entry made at t=10 is pooled once time passes 42.
                    // Until then its label is re-enabled every frame, which undoes OnDisable. The
                    // backward walk keeps Delete's removal from skipping entries.
                    Delete(ent);
                    
                }
                else
                {
                    ent.label.enabled = true;
                }
            }

            for (int i = mList.Count; i > 0; )
            {
                ent = mList[--i];
               
                // Moves each label at most 220 units per second of scaled time; MoveTowards stops
                // exactly on targetPos without overshooting.
                ent.label.cachedTransform.localPosition = Vector3.MoveTowards(ent.label.cachedTransform.localPosition, ent.targetPos, 220 * Time.deltaTime) ;
            }
        }
    }
}
