/*
 * Splits sets of filled integer grid cells into square blocks on one background thread, one queued
 * task per entity. Callers enqueue TaskUnits under lock(this). The worker loop takes the oldest
 * task and, when configured, keeps only that entity's newest queued task. DoTask then either runs
 * CombineBlock or ChooseBlock. CombineBlock greedily takes the largest remaining squares from a
 * 0/1 matrix, optionally placing a core square at the origin first and reusing blocks from the
 * previous layout. ChooseBlock keeps the previous blocks and adds each leftover cell as a 1x1
 * block. Every block is stored as a centre position plus a side length in scale, and the finished
 * result goes to task.onFinish through ThreadCommunicationServer.RunAction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 合并方式：从不重叠但是连续的位置中寻找最大的矩形区域合并（渲染实体管理用）
/// current：当前的定位点数据
/// list:需要合并的数据队列
/// </summary>
public class CombineBlockCalculator : Singleton<CombineBlockCalculator>
{
    /// <summary>
    /// One column's vertical filled run through the origin row, used only by FindCoreSquare; minY
    /// and maxY are matrix indices, and rangeY is maxY - minY, so 0 means the run is a single cell.
    /// </summary>
    class CoreYAxisBorder
    {
        public int x;
        public int minY;
        public int maxY;
        public int rangeY;
    }
    private Thread m_Thread;
	/// <summary>
	/// Pending tasks in arrival order; AddTask, PopLastTask, RemoveTask and the worker loop all
	/// touch it only inside lock(this).
	/// </summary>
	private LinkedList<TaskUnit> m_ListTask = new LinkedList<TaskUnit>();

    /// <summary>
    /// Cleared by Destroy; the worker loop and CombineBlock's square loop both test it, so stopping
    /// also cuts short a merge in progress.
    /// </summary>
    private bool m_IsRun = true;

    /// <summary>
    /// Written only by the worker, around each DoTask call, and read without a lock by
    /// IsTaskRunning.
    /// </summary>
    private TaskUnit m_CurrentTask = null;

	public CombineBlockCalculator()
	{
	}

	protected override void Init()
	{
		// A background thread does not keep the process alive; it runs Running until m_IsRun is
		// cleared.
		m_Thread = new Thread(Running);
		m_Thread.IsBackground = true;
		m_Thread.Start();
	}

	public override void Destroy()
	{
		// Only the flag is cleared and the thread is not joined, so a task or 20 ms sleep already
		// under way still finishes first.
		m_IsRun = false;
		base.Destroy();
	}

	public void AddTask(TaskUnit task)
	{
		lock (this)
		{
			// Tasks go to the tail because the worker always takes the head, so processing follows
			// arrival order.
			m_ListTask.AddLast(task);
		}
	}

	public TaskUnit PopLastTask(uint entityID)
	{
		lock (this)
		{
			// Walking from the tail removes only the newest queued task for this entity and leaves
			// older ones queued; a task already taken by the worker is no longer in the list, so
			// null is returned for it.
			var node = m_ListTask.Last;
			while (node != null)
			{
				if (node.Value.entityID == entityID)
				{
					var task = node.Value;
					m_ListTask.Remove(node);
					return task;
				}
				node = node.Previous;
			}
		}

		return null;
	}

	//从队列中删除指定实体的任务
	public TaskUnit RemoveTask(uint entityID)
	{
		// Removes every queued task for the entity and always returns null; a task the worker is
		// already computing is not affected.
		lock (this)
		{
			var node = m_ListTask.First;
			while (node != null)
			{
				if (node.Value.entityID == entityID)
				{
					var nodeValue = node;
					node = node.Next;
					m_ListTask.Remove(nodeValue);
				}
				else
				{
					node = node.Next;
				}
			}
		}

		return null;
	}

	public bool IsTaskRunning(uint entityID)
	{
		// Read once: the worker may set it to null between a check and a second read.
		TaskUnit task = m_CurrentTask;
		if (task != null)
		{
			return (task.entityID == entityID);
		}
		return false;
	}

	private void Running()
	{
		while (m_IsRun)
		{
            //队列不为空，取出最早的数据，移除队列的时候需要加锁
            TaskUnit task = null;
            // The same lock as AddTask, so taking the head and the optional same-entity sweep
            // happen as one step.
            lock (this)
            {
                if (m_ListTask.Count > 0)
                {
                    task = m_ListTask.First.Value;
                    m_ListTask.RemoveFirst();

                    // Example: with queue A1, B1, A2, A3, the worker takes A1, the sweep removes
                    // A2 and A3, and A3 is computed; B1 stays queued.
                    if (SystemConfig.IsCombineBlockCalculatorUseNewestData)
                    {
                        //把队列中相同id的任务移除
                        var node = m_ListTask.First;
                        while (node != null)
                        {
                            if (node.Value.entityID == task.entityID)
                            {
                                // Each later match overwrites task, so the last matching node, the
                                // newest, is the one computed.
                                task = node.Value;  //取最新的任务计算
                                var nodeValue = node;
                                node = node.Next;
                                m_ListTask.Remove(nodeValue);
                            }
                            else
                            {
                                node = node.Next;
                            }
                        }
                    }
                }
            }

            //判断是否取出了任务数据
            if (task != null)
            {
                // Set before DoTask and cleared after it, so IsTaskRunning reports the entity for
                // exactly the time its task is computed.
                m_CurrentTask = task;
                DoTask(task);
                m_CurrentTask = null;
            }
            else
            {
                //任务为空的情况下，等待一段时间，避免cpu不断运算
                Thread.Sleep(20);
            }
		}
	}

	//执行任务
	private void DoTask(TaskUnit task)
	{
		// Any exception below is only logged; onFinish is then never called for this task.
		try
		{
			TaskResult taskResult = new TaskResult();
			taskResult.entityID = task.entityID;
			if (task.taskType == TaskType.CombineBlock)
			{
				CombineBlock(ref task, ref taskResult);
			}
			else
			{
				// Every taskType other than CombineBlock takes this path.
				ChooseBlock(ref task, ref taskResult);
			}

			//找到最大的方块
			var node = taskResult.listBlockInfo.First;
			// One pass picks the largest block by scale.x with a strict comparison, so among equal
			// sizes the earliest in the list wins.
			while (node != null)
			{
				var unit = node.Value;
				if (taskResult.maxBlockInfo == null)
				{
					taskResult.maxBlockInfo = unit;
				}
				else
				{
					if(taskResult.maxBlockInfo.scale.x < unit.scale.x)
					{
						taskResult.maxBlockInfo = unit;
					}
				}

				//找安全块（靠近坐标中心，如果有多个找第一个）
				if(taskResult.coreBlockInfo == null)
				{
					//从unity的世界坐标转换到0,0点
					Vector3 maxPos = unit.position + (unit.scale - Vector3.one) * 0.5f;
					// minPos and maxPos are the centres of the block's lowest and highest cells,
					// since a block of side s spans position ± (s-1)/2.
					Vector3 minPos = unit.position - (unit.scale - Vector3.one) * 0.5f;
					// Example: a side-2 block at 0.5 spans cells 0 to 1 and contains the origin; a
					// 1x1 block qualifies only at exactly (0,0). A core already set by
					// CombineBlock is kept, because this runs only while it is null.
					if(maxPos.x >= 0 && minPos.x <= 0 && maxPos.y >= 0 && minPos.y <= 0)
					{
						taskResult.coreBlockInfo = unit;
					}
				}
				node = node.Next;
			}

			//通知到主线程
			Action act = delegate()
			{
				// The closure reads task and taskResult only when RunAction invokes it, after this
				// method has returned.
				task.onFinish(taskResult);
			};
			ThreadCommunicationServer.RunAction(act);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	//象素方块的合并
	private void CombineBlock(ref TaskUnit task, ref TaskResult taskResult)
	{
		//生成二维地图
        taskResult.rectBlock = CalcBorder(task.positionList);
		// CalcBorder's Rect always contains the origin. Width and height are extents, so one is
		// added to count cells: points (2,3) and (4,5) give xMin 0 and width 4, so 5 columns for x
		// 0 to 4.
		int minPosX = (int)taskResult.rectBlock.xMin;
		int minPosY = (int)taskResult.rectBlock.yMin;
		int width = (int)taskResult.rectBlock.width + 1;
		int height = (int)taskResult.rectBlock.height + 1;
		//先创建好二位数组，按宽度开
		int[,] matrix = new int[width, height];
		//初始化二位数字，并且转换为从(0,0)开始的
		InitMatrix(ref matrix, minPosX, minPosY, width, height, ref task.positionList);

		//检查已经被删除的方块
		CheckDeletedBlock(ref task, ref matrix, width, height, minPosX, minPosY);

		// Blocks are added in this order: core block, greedy squares, then leftover 1x1 cells.
		LinkedList<BlockUnitInfo> resultList = new LinkedList<BlockUnitInfo>();

        //用上个位置的中心方块判断当前位置的中心方块，在同一个位置
        if (task.isUseServerCoreBlockInfo)
        {
            try
            {
                //注意，当时服务器计算的时候服务器方块的缩放是为了最大限制在网格中显示，
                //这个方法是没有限制的。
                
                //上个位置的中心块属性
                taskResult.coreBlockInfo = task.coreBlockInfo;
                //当前的中心块是否符合当前实体坐标包围范围
                resultList.AddLast(task.coreBlockInfo);

                //转到从左下角坐标开始
                Vector3 realPos = task.coreBlockInfo.position + (task.coreBlockInfo.scale - Vector3.one) * 0.5f;
                // The corner index is the block's highest cell: a side-3 core at position 4 gives
                // realPos 5, so with minPosX 0 its columns are 3 to 5.
                int coreSize = (int)task.coreBlockInfo.scale.x;
                int coreMaxIndexX = (int)(realPos.x - minPosX);
                int coreMaxIndexY = (int)(realPos.y - minPosY);
                int coreMinIndexX = coreMaxIndexX - coreSize + 1;
                int coreMinIndexY = coreMaxIndexY - coreSize + 1;

                //删除当前的中心方块
                DeleteBlock(task.coreBlockInfo, ref task.lastListBlockInfo);
                // Cells are cleared only when the whole core square lies inside the matrix;
                // otherwise only an error is logged and the matrix is left unchanged.
                if (coreMinIndexX >= 0 && coreMinIndexY >= 0 && coreMaxIndexX < width && coreMaxIndexY < height)
                {
                    //计算下个方块的时候把以上个位置的中心方块为中心的区域舍弃
                    for (int i = coreMinIndexX; i <= coreMaxIndexX; i++)
                    {
                        for (int j = coreMinIndexY; j <= coreMaxIndexY; j++)
                        {
                            matrix[i, j] = 0;
                        }
                    }
                }
                else
                {
                    // A ref parameter cannot be used inside an anonymous method, so the task is
                    // copied to a local for the closure.
                    TaskUnit newTask = task;
                    //服务器给的中心块超出当前范围时只输出错误信息
                    Action act = delegate ()
                    {
                        string str = string.Format("EntityID:{0} CoreBlockPosition:{1} CoreBlockSize:{2} minPosX:{3}, minPosY:{4} Width:{5}, Height:{6}, \r\n                        coreMinIndexX:{7}, coreMinIndexY:{8}", newTask.entityID, newTask.coreBlockInfo.position, newTask.coreBlockInfo.scale, minPosX, minPosY, width, height, coreMinIndexX, coreMaxIndexY);
                        Debug.LogError(str);
                    };
                    ThreadCommunicationServer.RunAction(act);
                }
            }
            catch (System.Exception e)
            {
                Action act = delegate ()
                {
                    Debug.LogException(e);
                };
                ThreadCommunicationServer.RunAction(act);
            }
        }

        //计算矩阵的中心方块
        // A server core already took the origin's place above.
        if (SystemConfig.IsCoreBlockFirst && !task.isUseServerCoreBlockInfo)
        {
            // Matrix index of the world origin; because CalcBorder always includes the origin, it
            // lies in 0..width-1 and 0..height-1.
            int minX = -minPosX;
            int minY = -minPosY;
            int value = 1;
            int maxValueX = 0;
            int maxValueY = 0;
            FindCoreSquare(ref matrix, width, height, minX, minY, out value, out maxValueX, out maxValueY);
            //找到的正方形的大小和保存的中心块的大小一致
            // ...and in the same place: a last core elsewhere may lie off the cells now.
            Vector2 lastCoreCorner = task.coreBlockInfo.position + (task.coreBlockInfo.scale - Vector3.one) * 0.5f;
            // task.coreBlockInfo is read here, so it must be set whenever this path runs. The
            // stored core is reused only if both its side and its top-right corner in world
            // coordinates match the square just found.
            if (value == task.coreBlockInfo.scale.x && lastCoreCorner == new Vector2(maxValueX + minPosX, maxValueY + minPosY))
            {
                resultList.AddLast(task.coreBlockInfo);
                //中心块的范围
                Vector3 realPos = task.coreBlockInfo.position + (task.coreBlockInfo.scale - Vector3.one) * 0.5f;
                // Because the corners matched, these indices equal the ones FindCoreSquare
                // returned.
                maxValueX = (int)(realPos.x - minPosX);
                maxValueY = (int)(realPos.y - minPosY);

                taskResult.coreBlockInfo = task.coreBlockInfo;
            }
            else
            {
                BlockUnitInfo unit = new BlockUnitInfo();
                // Centre from the top-right index: corner 5 with side 3 gives 5 - 1 = 4, so the
                // block covers columns 3 to 5.
                float estimateX = maxValueX - (value - 1) * 0.5f;
                float estimateY = maxValueY - (value - 1) * 0.5f;
                unit.position.x = estimateX + minPosX;
                unit.position.y = estimateY + minPosY;
                unit.scale = new Vector3(value, value, 1);
                resultList.AddLast(unit);

                taskResult.coreBlockInfo = unit;
            }
            //去除中心点得范围
            for (int i = maxValueX - value + 1; i <= maxValueX; i++)
            {
                // Clears the chosen core square so the greedy loop below cannot reuse its cells;
                // with side 1 only the corner cell is cleared.
                for (int j = maxValueY - value + 1; j <= maxValueY; j++)
                {
                    matrix[i, j] = 0;
                }
            }
        }

		// Each pass recomputes the whole square table, takes one largest square and clears its
		// cells. The loop stops when no square of side 2 or more remains, or when m_IsRun is
		// cleared.
		while (m_IsRun)
        {
            //寻找一个最大的正方形
            int max = 1;
            int maxIndexX = 0;
            int maxIndexY = 0;
			// FindMaxSquare overwrites filled cells with square sizes, so from here on nonzero
			// means filled, not necessarily 1.
			FindMaxSquare(ref matrix, width, height, out max, out maxIndexX, out maxIndexY);

			//需要的edge数有最大正方形的边长+1
			if (max == 1)
			{
				// Side 1 means no 2x2 area is left; the remaining single cells are collected after
				// the loop.
				break;
			}

			BlockUnitInfo info = new BlockUnitInfo();
			// Same corner-to-centre rule: maxIndexX 6 with max 2 gives 5.5, covering columns 5 and
			// 6.
			float x = maxIndexX - (max - 1) * 0.5f;
			float y = maxIndexY - (max - 1) * 0.5f;

			info.position.x = x + minPosX;
			info.position.y = y + minPosY;
			info.scale = new Vector3(max, max, 1);

            bool isFind = false;
            if (SystemConfig.IsOldBlockFirst)
            {
                // This only tries to reuse a previous block of the same size. On a match the old
                // position is kept so rendering does not jump; the bounds check below makes sure
                // its cells still lie inside this matrix, unmerged, before it replaces the new square.
                var lastBlock = CheckSameWithLastResult(info, ref task.lastListBlockInfo);
                if (lastBlock != null)
                {
                    Vector3 realPos = lastBlock.position + (lastBlock.scale - Vector3.one) * 0.5f;
                    float realIndexX = realPos.x - minPosX;
                    float realIndexY = realPos.y - minPosY;
                    float minIndexX = realIndexX - max + 1;
                    float minIndexY = realIndexY - max + 1;

                    // CheckSameWithLastResult has already removed the old block from
                    // lastListBlockInfo, so when this check fails it is dropped and the new square
                    // is used.
                    if (minIndexX < 0 || minIndexY < 0 || realIndexX >= width || realIndexY >= height)
                    {
                        Action act = delegate ()
                        {
                            Debug.LogError("查找旧方块 下标错误");
                        };
                        ThreadCommunicationServer.RunAction(act);
                    }
                    else if (IsAreaFree(matrix, (int)minIndexX, (int)minIndexY, (int)realIndexX, (int)realIndexY))
                    {
                        // The old block has the same side max, so the clearing loop below removes
                        // the old block's cells instead of the new square's.
                        info = lastBlock;
                        maxIndexX = (int)realIndexX;
                        maxIndexY = (int)realIndexY;
                        isFind = true;
                    }
                }
            }

			resultList.AddLast(info);

			//删除矩阵中指定的区域
			for (int i = maxIndexX - max + 1; i <= maxIndexX; i++)
			{
				for (int j = maxIndexY - max + 1; j <= maxIndexY; j++)
				{
					try
					{
						// Each cell is bounds-checked on its own; an out-of-range cell is logged
						// and skipped while the rest of the square is still cleared.
						if (i < 0 || j < 0 || i >= width || j >= height)
						{
                            string str = string.Format("minX:{0} minY:{1} width:{2} height:{3} X:{4} Y:{5} indexX:{6} indexY:{7} isFind:{8}" , minPosX,
								minPosY, width, height, i, j, maxIndexX, maxIndexY, isFind);
							Action act = delegate ()
							{
								Debug.LogError(str);
							};
							ThreadCommunicationServer.RunAction(act);
							continue;
						}
                        matrix[i, j] = 0;
                    }
                    catch (Exception)
                    {
                        {
                            string str = string.Format("___minX:{0} minY:{1} width:{2} height:{3} X:{4} Y:{5} indexX:{6} indexY:{7} isFind:{8}", minPosX,
								minPosY, width, height, i, j, maxIndexX, maxIndexY, isFind);
							Action act = delegate ()
                            {
                                Debug.LogError(str);
                            };
                            ThreadCommunicationServer.RunAction(act);
                        }
					}
                }
			}
		}

		//如果还有剩余的单独方块，只有1*1的
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				// After a normal loop exit the last FindMaxSquare produced no value above 1, so
				// every cell still filled holds exactly 1.
				if (matrix[i, j] == 1)
				{
					BlockUnitInfo lonelyInfo = new BlockUnitInfo();
					lonelyInfo.position.x = i + minPosX;
					lonelyInfo.position.y = j + minPosY;
					lonelyInfo.scale = Vector3.one;
					resultList.AddLast(lonelyInfo);
				}
			}
		}

		taskResult.listBlockInfo = resultList;
	}

	// A block of the last layout is kept only where all its cells are still unmerged.
	private static bool IsAreaFree(int[,] matrix, int minIndexX, int minIndexY, int maxIndexX, int maxIndexY)
	{
		for (int i = minIndexX; i <= maxIndexX; i++)
		{
			for (int j = minIndexY; j <= maxIndexY; j++)
			{
				// Cells here hold square sizes, so any nonzero value counts as still unmerged; the
				// caller has already checked the bounds.
				if (matrix[i, j] == 0)
				{
					return false;
				}
			}
		}
		return true;
	}

	//初始化矩阵
	private void InitMatrix(ref int[,] matrix, int minPosX, int minPosY, int width, int height, ref BetterList<Vector2> positionList)
	{
		//循环所有的待合并位置
		var enume = positionList.GetEnumerator();
		// Duplicate positions set the same cell twice, which is harmless. The (int) cast truncates
		// toward zero, so -1.5 maps to column -1 before offsetting.
		while (enume.MoveNext())
		{
			Vector2 pos = enume.Current;
			int indexX = (int)pos.x - minPosX;
			int indexY = (int)pos.y - minPosY;
			try
			{
				matrix[indexX, indexY] = 1;
			}
			catch (Exception)
			{
				Action act = delegate ()
				{
					string str = string.Format("初始化方块数据出错:minX:{0} minY:{1} width:{2} height:{3} PosX:{4} PosY:{5}" +
					                           " indexX:{6} indexY:{7}", minPosX, minPosY, width, height, pos.x, pos.y, indexX, indexY);
					Debug.LogError(str);
				};
				ThreadCommunicationServer.RunAction(act);
			}
		}
	}

    //找一个二维数组矩阵的最大阶
    private void FindMaxSquare(ref int[,] matrix, int width, int height, out int max, out int maxIndexX, out int maxIndexY)
    {
        max = 1;
        maxIndexX = 0;
        maxIndexY = 0;

        // Cells in the first column and row can only form squares of side 1, so values above 1
        // left by an earlier pass are reset.
        for (int i = 0; i < width; i++)
        {
            if (matrix[i, 0] > 1)
            {
                matrix[i, 0] = 1;
            }
        }
        for (int j = 0; j < height; j++)
        {
            if (matrix[0, j] > 1)
            {
                matrix[0, j] = 1;
            }
        }
        //动态规划，一个位置的矩阵是由左方、上方、左上角点的较小者+1来决定的
        bool isOverSize = false;
        // Each cell becomes 1 + min(left, below, below-left), the side of the largest filled
        // square whose top-right cell it is. Example: a filled 2x2 block at indices 0 to 1 gives
        // matrix[1,1] = min(1,1,1) + 1 = 2.
        for (int i = 1; i < width; i++)
        {
            for (int j = 1; j < height; j++)
            {
                // Stale sizes from an earlier pass are reset before use. The left and lower
                // neighbours have already been recomputed in this pass, because i and j both
                // ascend.
                if (matrix[i, j] > 1)
                {
                    matrix[i, j] = 1;
                }
                if (matrix[i, j] == 1)
                {
                    int lastTwoMin = 0;
                    //严格用小于号，是从内向左上角扩展
                    if (matrix[i - 1, j] > matrix[i, j - 1])
                    {
                        lastTwoMin = matrix[i, j - 1];
                    }
                    else
                    {
                        lastTwoMin = matrix[i - 1, j];
                    }
                    if (lastTwoMin > matrix[i - 1, j - 1])
                    {
                        lastTwoMin = matrix[i - 1, j - 1];
                    }
                    matrix[i, j] = lastTwoMin + 1;

                    //循环计数最大值的下标
                    if (max < matrix[i, j])
                    {
                        max = matrix[i, j];
                        maxIndexX = i;
                        maxIndexY = j;
                        if (SystemConfig.MaxSingleBlockSize > 0 && max == SystemConfig.MaxSingleBlockSize)
                        {
                            isOverSize = true;
                            break;
                        }
                    }
                }
            }

            if (isOverSize)
            {
                break;
            }
        }

        //如果下标错误则是程序逻辑错误
        if (maxIndexX >= width || maxIndexY >= height)
        {
            Action act = delegate ()
            {
                Debug.LogError("CombineBlockCalculator.FindMaxSquare:下标错误");
            };
            ThreadCommunicationServer.RunAction(act);
        }
    }

    //寻找核心块，必须找到下一个最近的核心块
    private void FindCoreSquare(ref int[,] matrix, int width, int height, int coreIndexX, int coreIndexY, out int max, out int maxIndexX, out int maxIndexY)
    {
        // With no square of side 2 or more, the core is the origin's own cell.
        max = 1;
        maxIndexX = coreIndexX;
        maxIndexY = coreIndexY;

        //中心轴线往左右两边扩展
        int rowMinIndexX = coreIndexX;
        int rowMaxIndexX = coreIndexX;
        // Finds the filled run along the origin row in both directions; every column considered
        // below is filled at coreIndexY.
        for (int i = coreIndexX; i < width; i++)
        {
            if (matrix[i, coreIndexY] == 0)
            {
                break;
            }
            rowMaxIndexX = i;
        }
        for (int i = coreIndexX; i >= 0; i--)
        {
            if (matrix[i, coreIndexY] == 0)
            {
                break;
            }
            rowMinIndexX = i;
        }

        // If the filled run through the origin row is a single cell, there is no room for a square
        // of side 2 or more, and the result stays max = 1 at the origin.
        if (rowMinIndexX == rowMaxIndexX)
        {
            return;
        }

        //核心块的左下角朝着右上角蔓延
        List<CoreYAxisBorder> rightBorders = new List<CoreYAxisBorder>();
        // Walks right from the origin column until a column's clipped run is one cell high or the
        // row run ends.
        for (int i = coreIndexX; i <= rowMaxIndexX; i++)
        {
            CoreYAxisBorder border = new CoreYAxisBorder();
            // Because the column is filled at coreIndexY, maxY ends at least at coreIndexY and
            // minY at most at coreIndexY.
            for (int j = coreIndexY; j < height; j++)
            {
                if (matrix[i, j] == 0)
                {
                    break;
                }
                border.maxY = j;
            }
            for (int j = coreIndexY; j >= 0; j--)
            {
                if (matrix[i, j] == 0)
                {
                    break;
                }
                border.minY = j;
            }

            border.x = i;
            if (rightBorders.Count > 0)
            {
                //取最小值保证间隔1格的y轴位置是空格的情况下再合并
                CoreYAxisBorder lastBorder = rightBorders[rightBorders.Count - 1];
                // Clipping to the previous column makes the bounds shrink outward, so every column
                // between the origin and this one is filled over this column's minY..maxY.
                if (lastBorder.maxY < border.maxY)
                {
                    border.maxY = lastBorder.maxY;
                }
                if (lastBorder.minY > border.minY)
                {
                    border.minY = lastBorder.minY;
                }
            }
            border.rangeY = border.maxY - border.minY;
            rightBorders.Add(border);
            // A run of one cell allows no square of side 2 reaching this far, and later columns
            // could only be narrower.
            if (border.rangeY < 1)
            {
                break;
            }
        }

        //核心块往左下角蔓延
        List<CoreYAxisBorder> leftBorders = new List<CoreYAxisBorder>();
        // Mirror of the rightward walk; the first entry is always the origin column itself.
        for (int i = coreIndexX; i >= rowMinIndexX; i--)
        {
            CoreYAxisBorder border = new CoreYAxisBorder();
            for (int j = coreIndexY; j < height; j++)
            {
                if (matrix[i, j] == 0)
                {
                    break;
                }
                border.maxY = j;
            }
            for (int j = coreIndexY; j >= 0; j--)
            {
                if (matrix[i, j] == 0)
                {
                    break;
                }
                border.minY = j;
            }
            border.x = i;
            if (leftBorders.Count > 0)
            {
                //取最小值保证间隔1格的y轴位置是空格的情况下再合并
                CoreYAxisBorder lastBorder = leftBorders[leftBorders.Count - 1];
                if (lastBorder.maxY < border.maxY)
                {
                    border.maxY = lastBorder.maxY;
                }
                if (lastBorder.minY > border.minY)
                {
                    border.minY = lastBorder.minY;
                }
            }
            border.rangeY = border.maxY - border.minY;
            leftBorders.Add(border);
            if (border.rangeY < 1)
            {
                break;
            }
        }

        //计算有效右上角方向的面积
        if (rightBorders.Count > 1 && leftBorders.Count > 1)
        {
            //检测各行之前是否有断开的情况，
            for (int i = 0; i < rightBorders.Count; i++)
            {
                CoreYAxisBorder rightBorder = rightBorders[i];
                // j starts at 1 because leftBorders[0] is the origin column, which is also
                // rightBorders[0], so xRange is at least 1.
                for (int j = 1; j < leftBorders.Count; j++)
                {
                    CoreYAxisBorder leftBorder = leftBorders[j];
                    int xRange = rightBorder.x - leftBorder.x;
                    int yTop = Math.Min(rightBorder.maxY, leftBorder.maxY);
                    int yBottom = Math.Max(rightBorder.minY, leftBorder.minY);
                    int yRange = yTop - yBottom;
                    // The square has its top-right corner at (rightBorder.x, yTop) and fits inside
                    // the filled rectangle spanning both columns over yBottom..yTop.
                    int newMax = Math.Min(xRange, yRange) + 1;
                    if (max < newMax)
                    {
                        max = newMax;
                        maxIndexX = rightBorder.x;
                        maxIndexY = yTop;
                    }
                }
            }
        }
        else if (rightBorders.Count > leftBorders.Count)
        {
            for (int i = 0; i < rightBorders.Count; i++)
            {
                CoreYAxisBorder border = rightBorders[i];
                int newMax = Math.Min(border.rangeY, border.x - coreIndexX) + 1;
                if (max < newMax)
                {
                    max = newMax;
                    maxIndexX = border.x;
                    maxIndexY = border.maxY;
                }
            }
        }
        else
        {
            // Here the right list holds only the origin column, so the square keeps its top-right
            // corner in the origin column and extends left.
            for (int i = 0; i < leftBorders.Count; i++)
            {
                CoreYAxisBorder border = leftBorders[i];
                int newMax = Math.Min(border.rangeY, coreIndexX - border.x) + 1;
                if (max < newMax)
                {
                    max = newMax;
                    maxIndexX = coreIndexX;
                    maxIndexY = border.maxY;
                }
            }
        }
    }

    //新增时先于表中方块比较
    private BlockUnitInfo CheckSameWithLastResult(BlockUnitInfo currentUnit, ref LinkedList<BlockUnitInfo> lastListBlockInfo)
    {
        // A null or empty previous layout means there is nothing to reuse.
        if (lastListBlockInfo == null || lastListBlockInfo.Count == 0)
        {
            return null;
        }

        BlockUnitInfo result = null;
        //最优先判断相同大小的，如果相同则完全替换，如果范围都不一样则移除
        var node = lastListBlockInfo.First;
        while (node != null)
        {
            var unit = node.Value;
            // The first previous block of the same side is taken wherever it lies; removing it
            // means a later pass cannot match it again.
            if (unit.scale.x == currentUnit.scale.x)
            {
                //大小一样的直接移除
                lastListBlockInfo.Remove(node);
                result = unit;
                break;
            }
            node = node.Next;
        }

        if (result == null)
        {
            node = lastListBlockInfo.First;
            while (node != null)
            {
                var unit = node.Value;
                var checkValue = unit.position - currentUnit.position;
                float halfX = (currentUnit.scale.x + unit.scale.x) * 0.5f;
                float halfY = (currentUnit.scale.y + unit.scale.y) * 0.5f;
                // Blocks are kept only when the centre distance exceeds the half-sum of sizes on
                // some axis, so touching blocks are removed too: two side-2 blocks with centres 2
                // apart give 2, not above 2.
                if (Math.Abs(checkValue.x) > halfX || Math.Abs(checkValue.y) > halfY)
                {
                    node = node.Next;
                }
                else
                {   //范围重叠的移除
                    var nodeValue = node;
                    node = node.Next;
                    lastListBlockInfo.Remove(nodeValue);
                }
            }
        }

        return result;
    }

    private void DeleteBlock(BlockUnitInfo target, ref LinkedList<BlockUnitInfo> lastListBlockInfo)
    {
        BlockUnitInfo result = null;
        // Removes one block that matches both size and position exactly; if none matches, it
        // removes every overlapping or touching block using the same test as
        // CheckSameWithLastResult. lastListBlockInfo is read without a null check.
        var node = lastListBlockInfo.First;
        while (node != null)
        {
            var unit = node.Value;
            if (unit.scale.x == target.scale.x && unit.position == target.position)
            {
                lastListBlockInfo.Remove(node);
                result = unit;
                break;
            }
            node = node.Next;
        }

        if (result == null)
        {
            node = lastListBlockInfo.First;
            while (node != null)
            {
                var unit = node.Value;
                var checkValue = unit.position - target.position;
                float halfX = (target.scale.x + unit.scale.x) * 0.5f;
                float halfY = (target.scale.y + unit.scale.y) * 0.5f;
                if (Math.Abs(checkValue.x) > halfX || Math.Abs(checkValue.y) > halfY)
                {
                    node = node.Next;
                }
                else
                {   //范围重叠的移除
                    var nodeValue = node;
                    node = node.Next;
                    lastListBlockInfo.Remove(nodeValue);
                }
            }
        }
    }
    
	//确定点集的边界，位于边界上的点是合法的点
	public static Rect CalcBorder(BetterList<Vector2> listPosition)
	{
		// A new Rect starts at the origin with zero size, and the xMax/xMin setters only grow it,
		// so the origin is always inside: points (3,4) and (5,6) give xMin 0 and xMax 5.
		Rect rect = new Rect();
		//循环所有的待合并位置
		var enume = listPosition.GetEnumerator();
		while (enume.MoveNext())
		{
			Vector2 pos = enume.Current;
			//找边界
			if (rect.xMax < pos.x)
			{
				rect.xMax = pos.x;
			}
			if (rect.yMax < pos.y)
			{
				rect.yMax = pos.y;
			}
			if (rect.xMin > pos.x)
			{
				rect.xMin = pos.x;
			}
			if (rect.yMin > pos.y)
			{
				rect.yMin = pos.y;
			}
		}
		return rect;
	}

	/// <summary>
	/// Same bounds as the list overload, but width and height are raised by one so they count
	/// cells: points (0,0) and (2,1) give width 3 and height 2.
	/// </summary>
	public static Rect CalcBorder(Dictionary<long, Vector2> listPosition)
	{
		Rect rect = new Rect();
		//循环所有的待合并位置
		var enume = listPosition.GetEnumerator();
		while (enume.MoveNext())
		{
			Vector2 pos = enume.Current.Value;
			//找边界
			if (rect.xMax < pos.x)
			{
				rect.xMax = pos.x;
			}
			if (rect.yMax < pos.y)
			{
				rect.yMax = pos.y;
			}
			if (rect.xMin > pos.x)
			{
				rect.xMin = pos.x;
			}
			if (rect.yMin > pos.y)
			{
				rect.yMin = pos.y;
			}
		}
		rect.width = rect.width + 1;
		rect.height = rect.height + 1;
		return rect;
	}

    /// <summary>
    /// True only for an in-range cell that is nonzero; world coordinates are offset by the matrix
    /// minimum first.
    /// </summary>
    private bool IsPositionExsit(ref int[,] matrix, int width, int height, int minPosX, int minPosY, int posX, int posY)
    {
        int indexX = posX - minPosX;
        int indexY = posY - minPosY;
        if (indexX >= width || indexX < 0)
        {
            return false;
        }
        if (indexY >= height || indexY < 0)
        {
            return false;
        }
        if (matrix[indexX, indexY] != 0)
        {
            return true;
        }
        return false;
    }

	//判断上一次的方块是否有物理上的销毁
	private void CheckDeletedBlock(ref TaskUnit task, ref int[,] matrix, int width, int height, int minPosX, int minPosY)
    {
        bool isCheckList = false;
        // Drops previous blocks whose cells are no longer filled; task.lastListBlockInfo is read
        // without a null check.
        var node = task.lastListBlockInfo.First;
        while (node != null)
        {
            var unit = node.Value;
            //物理位置变化,这里的位置需要转换为整数，在前面小数存在时会判断失败
            int posX = Mathf.FloorToInt(unit.position.x);
            int posY = Mathf.FloorToInt(unit.position.y);

            //在上一帧服务器数据移除的情况下需要剔除，普通取消采集到位置判断
            if (isCheckList)
            {
                if (!task.positionList.Contains(new Vector2(posX, posY)))
                {
                    var nodeValue = node;
                    node = node.Next;
                    task.lastListBlockInfo.Remove(nodeValue);
                    continue;
                }
            }
            else if (!IsPositionExsit(ref matrix, width, height, minPosX, minPosY, posX, posY))
            {
                var nodeValue = node;
                node = node.Next;
                task.lastListBlockInfo.Remove(nodeValue);
                continue;
            }

            //大于1尺寸的需要判断边界是否不存在了
            if (unit.scale.x == 1)
            {
                node = node.Next;
                continue;
            }
            //转到左下角(网格地图坐标下)
            Vector3 maxPos = unit.position + (unit.scale - Vector3.one) * 0.5f;
            if (isCheckList)
            {
                if (!task.positionList.Contains(maxPos))
                {
                    var nodeValue = node;
                    node = node.Next;
                    task.lastListBlockInfo.Remove(nodeValue);
                    continue;
                }
            }
            else if (!IsPositionExsit(ref matrix, width, height, minPosX, minPosY, (int)maxPos.x, (int)maxPos.y))
            {
                var nodeValue = node;
                node = node.Next;
                task.lastListBlockInfo.Remove(nodeValue);
                continue;
            }
            Vector3 minPos = unit.position - (unit.scale - Vector3.one) * 0.5f;
            if (isCheckList)
            {
                if (!task.positionList.Contains(minPos))
                {
                    var nodeValue = node;
                    node = node.Next;
                    task.lastListBlockInfo.Remove(nodeValue);
                    continue;
                }
            }
            else if (!IsPositionExsit(ref matrix, width, height, minPosX, minPosY, (int)minPos.x, (int)minPos.y))
            {
                var nodeValue = node;
                node = node.Next;
                task.lastListBlockInfo.Remove(nodeValue);
                continue;
            }

            node = node.Next;
        }
    }

	private string PrintMatrix(ref int[,] matrix, int width, int height)
	{
		System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
		// Rows are printed from the highest y down and columns by ascending x, tab-separated, so
		// the text reads like the grid with y pointing up.
		for (int i = height - 1; i >= 0; i--)
		{
			for (int j = 0; j < width; j++)
			{
				strBuilder.AppendFormat("{0}\t", matrix[j, i]);
			}
			strBuilder.AppendLine();
		}
		return strBuilder.ToString();
	}

	//选取象素方块，用于遮罩
	private void ChooseBlock(ref TaskUnit task, ref TaskResult taskResult)
	{
		//遮罩只会减少地图信息，复用上一帧的地图数据，这样可以减少循环使用的代码
		taskResult.listBlockInfo = task.lastListBlockInfo;
		// listBlockInfo is the same list object as task.lastListBlockInfo, so the 1x1 blocks added
		// below are appended to the previous layout itself.
		taskResult.rectBlock = CalcBorder(task.positionList);
		//生成二维地图
		int minPosX = (int)taskResult.rectBlock.xMin;
		int minPosY = (int)taskResult.rectBlock.yMin;
		int width = (int)taskResult.rectBlock.width + 1;
		int height = (int)taskResult.rectBlock.height + 1;
		//先创建好二位数组，按宽度开
		int[,] matrix = new int[width, height];
		//初始化二位数字，并且转换为从(0,0)开始的
		InitMatrix(ref matrix, minPosX, minPosY, width, height, ref task.positionList);

		//遮罩只减少以前已经存在的方块，所以循环以前的数据就可以了
		var node = task.lastListBlockInfo.First;
		// Clears every cell covered by a previous block, so only cells no previous block covers
		// stay at 1.
		while (node != null)
		{
			var unit = node.Value;
			Vector3 scale = unit.scale;

			//转到左下角并确定同一坐标系
			Vector3 min = unit.position - (scale - Vector3.one) * 0.5f;
			Vector2 baseIndex = min;
			baseIndex.x -= minPosX;
			baseIndex.y -= minPosY;
			int indexX = 0;
			int indexY = 0;
			try
			{
				// Walks scale.x by scale.y cells from the lower-left cell. An exception leaves
				// earlier cells cleared, skips the rest of this block and is logged.
				for (int i = 0; i < scale.x; i++)
				{
					for (int j = 0; j < scale.y; j++)
					{
						indexX = (int)(baseIndex.x + i);
						indexY = (int)(baseIndex.y + j);
						matrix[indexX, indexY] = 0;
					}
				}
			}
			catch (Exception)
			{
				MyLogger.ThreadLogErrorFormat("CombineBlockCalculator.ChooseBlock: entityID {0}, minPosX:{1}, minPosY:{2}, width:{3}, height:{4}, baseIndexX:{5}, baseIndexY:{6}, indexX:{7} indexY:{8}, Scale:{9}", task.entityID,
								minPosX, minPosY, width, height, baseIndex.x, baseIndex.y, indexX, indexY, scale.x);
			}

			node = node.Next;
		}

		//添加遮罩信息
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				// Each uncovered filled cell becomes a 1x1 block; previous blocks are kept as they
				// are, including cells no longer in positionList.
				if (matrix[i, j] == 1)
				{
					BlockUnitInfo lonelyInfo = new BlockUnitInfo();
					lonelyInfo.position.x = i + minPosX;
					lonelyInfo.position.y = j + minPosY;
					lonelyInfo.scale = Vector3.one;
					taskResult.listBlockInfo.AddLast(lonelyInfo);
				}
			}
		}
	}
}
