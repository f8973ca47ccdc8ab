/*
 * Draws a debug overlay in OnGUI, both in play mode and, through ExecuteInEditMode, in the editor.
 * Each call checks the gen-0 collection count to spot a new collection, samples managed heap size
 * and tracks its peak, and refreshes the allocation rate every 0.3 s. Optional fps figures and
 * Global position and velocity values are added, then a box and label are drawn. The fps buffer,
 * index and worst value are static, so all instances share them.
 */
using UnityEngine;
using System.Text;
 
[ExecuteInEditMode]
public class AllocationStats: MonoBehaviour
{
    public bool show = true;
    public bool showFPS = false;
    public bool showInEditor = true;
 
    /// <summary>
    /// A ring of 60 fps samples that starts at zeros, so the average reads low until all 60 slots
    /// have been filled.
    /// </summary>
    private static float[] fpsArray = new float[60];
    private static int fpsIndex = 0;
    /// <summary>
    /// Starts at 1000 so the first real sample replaces it, and is reset to 1000 every 10 seconds.
    /// </summary>
    private static float fpsWorst = 1000.0f;
    private static float fpsWorstClearTime = 0.0f;
 
    private float lastCollect = 0;
    private float lastCollectNum = 0;
    private float delta = 0;
    private float lastDeltaTime = 0;
    private int allocRate = 0;
    private int lastAllocMemory = 0;
    /// <summary>
    /// The far-past start time makes the first OnGUI call take an allocation sample at once.
    /// </summary>
    private float lastAllocSet = -9999;
    private int allocMem = 0;
    private int collectAlloc = 0;
    private int peakAlloc = 0;
 
    public void Start ()
    {
        // Turning off GUI layout skips the layout pass; the drawing below uses only explicit
        // Rects.
        base.useGUILayout = false;
    }
 
    public void OnGUI()
    {
        // Draws in play mode whenever show is set, but in edit mode only when showInEditor is also
        // set.
        if (!show || (!Application.isPlaying && !showInEditor)) return;
		

        // When the count changes, delta becomes the time between the last two detected
        // collections. collectAlloc keeps the heap size from the previous call, taken before this
        // collection was seen.
        if (lastCollectNum != System.GC.CollectionCount(0)) {
            lastCollectNum = System.GC.CollectionCount (0);
            delta = Time.realtimeSinceStartup - lastCollect;
            lastCollect = Time.realtimeSinceStartup;
            lastDeltaTime = Time.deltaTime;
            collectAlloc = allocMem;
        }
 
        // Passing false reads the heap size without forcing a collection.
        allocMem = (int)System.GC.GetTotalMemory (false);
        peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;
 
        // sample allocation roughly each 0.3 seconds
        if (Time.realtimeSinceStartup - lastAllocSet > 0.3F) {
            int diff = allocMem - lastAllocMemory;
            lastAllocMemory = allocMem;
			lastAllocSet = Time.realtimeSinceStartup;
			// A negative difference, where the heap shrank, keeps the previous rate.
			if (diff >= 0) {
            	allocRate = diff;
			}
        }
		StringBuilder text = new StringBuilder();

		// メモリ情報		
		uint allocTotalMem = 1u;
		// Both values are 1, so this line reads "total:0 / 0 kb (100.0%)" through integer
		// division.
		uint totalRes = 1u;
		string mems = string.Format("total:{0} / {1} kb ({2:f1}%)\n", allocTotalMem/1024, totalRes/1024, (100d*((double)allocTotalMem/totalRes)));
		text.Append (mems);

		// 詳細
        text.Append ("Currently allocated: ");
		// Divides by 1,000,000, and the "0" format rounds, so 2,600,000 bytes prints "3".
		text.Append ((allocMem / (float) 1000000).ToString ("0"));
		text.Append ("mb");
        text.Append ("\n");
        text.Append ("Peak allocated: ");
        text.Append ((peakAlloc / (float) 1000000).ToString ("0"));
        text.Append ("mb (last collect ");
        text.Append ((collectAlloc / (float) 1000000).ToString ("0"));
        text.Append (" mb)");
        text.Append ("\n");
		
        text.Append ("Allocation rate: ");
        text.Append ((allocRate / (float) 1000000).ToString ("0.0"));
        text.Append ("mb");
        text.Append ("\n");
        text.Append ("Collection frequency: ");
        text.Append (delta.ToString ("0.00"));
        text.Append ("s");
        text.Append ("\n");
        text.Append ("Last collect delta: ");
        text.Append (lastDeltaTime.ToString ("0.000"));
        text.Append ("s (");
 
        // Until a collection has been seen, lastDeltaTime is 0 and this float division gives
        // Infinity.
        text.Append ((1.0F / lastDeltaTime).ToString ("0.0"));
        text.Append (" fps");
        text.Append (")");
 
        text.Append ("\n");

        // fps
        if (showFPS) {
            fpsArray [fpsIndex] = 1.0F / Time.deltaTime;
			
            fpsIndex++;
            // Wraps the write position so the buffer always holds the latest 60 samples.
            if (fpsIndex >= 60) {
                fpsIndex = 0;
            }
 
            // fpsAverage の計算
            float fpsAverage = 0;
            for (int i = 0; i < 60; i++) {
                fpsAverage += fpsArray [i];
            }
            fpsAverage = fpsAverage / 60.0F;
			
            fpsWorstClearTime += Time.deltaTime;
			
            // 10秒に一回、fps最悪値をリセット
            if (fpsWorstClearTime >= 10.0F) {
                fpsWorstClearTime = 0;
                fpsWorst = 1000.0F;
            }

            // fpsWorstの更新
            if (fpsWorst > 1.0F / Time.deltaTime) {
                fpsWorst = 1.0F / Time.deltaTime;
            }
			
            text.Append((1.0F / Time.deltaTime).ToString ("0.0") + " fps" + 
				"    " + fpsAverage.ToString ("0.0") + " fps (average)" +
				"    " + fpsWorst.ToString ("0.0") + " fps (worst)" + "\n");
        }

        text.Append ("sx=" + Global.sx + "  ");
        text.Append ("sy=" + Global.sy + "  ");
        text.Append ("wx=" + Global.wx + "  ");
        text.Append ("wy=" + Global.wy + "\n");
        text.Append ("vx=" + Global.vx + "  ");
        text.Append ("vy=" + Global.vy);
		
        // The box is 128 px tall, or 144 px when the fps line is shown.
        GUI.Box (new Rect (5, 5, 310, 96 + (showFPS ? 16 : 0) + 32), string.Empty);
        GUI.Label (new Rect (10, 5, 1000, 200), text.ToString());
    }
}
