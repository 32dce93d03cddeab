/*
 * Reorders team content items so that each (head id, end id) pair ends up with its two items side
 * by side, head first, while other items keep their order. Items with empty content count as
 * spacing and move with the nearest non-empty item before them. addItemAndSpaceToList does every
 * append and skips items already placed, so later passes can safely revisit indexes.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Bussiness
{
    class CSortContent
    {
        /// <summary>
        /// Item1 is the head cId and Item2 the end cId of each pair. The list is rewritten in
        /// place.
        /// </summary>
        public void sortContent(List<Tuple<string, string>> listNeedSortInTag, ref List<CRetTeamAltContentItemDetail> listData)
        {
            Dictionary<int, int> dicFindFirst = new Dictionary<int, int>();
            int iFirstIndex, iEndIndex;
            for (int i = 0; i < listNeedSortInTag.Count(); i++)
            {
                iFirstIndex = listData.FindIndex(m => m.cId == listNeedSortInTag[i].Item1);
                iEndIndex = listData.FindIndex(m => m.cId == listNeedSortInTag[i].Item2);
                if (iFirstIndex >= 0)
                {
                    // Pairs whose head is not found are dropped, and a head index seen twice makes
                    // Add throw. An end that is not found is stored as -1, which stops the chain
                    // walk at that head.
                    dicFindFirst.Add(iFirstIndex, iEndIndex);
                }
            }
            if (dicFindFirst.Count > 0)
            {
                List<CRetTeamAltContentItemDetail> listNew = new List<CRetTeamAltContentItemDetail>();
                List<int> listKeyIdx = new List<int>();
                // The smallest head that is not also some pair's end starts the first chain. If
                // every head is also an end, the set is empty and Min throws.
                int FirstMin = dicFindFirst.Keys.Except(dicFindFirst.Values).Min();
                List<int> FirstSubValues = dicFindFirst.Values.Where(m => m < FirstMin).ToList();
                // For items A,B,C,D,E and the pair (D,B): FirstMin is 3, and B at index 1 is an
                // end. So the loop adds A, then D and B together, then C. The final sweep adds E,
                // giving A,D,B,C,E.
                for (int i = 0; i < FirstMin; i++)
                {

                    if (!FirstSubValues.Contains(i))//not in beginning of between
                    {
                        if (!string.IsNullOrEmpty(listData[i].content))
                        { addItemAndSpaceToList(listNew, listData, i); }
                    }
                    else if (!dicFindFirst.Keys.Contains(i) && !string.IsNullOrEmpty(listData[i].content))
                    {

                        // The head belonging to this end is pulled forward so that it lands right
                        // before its end.
                        KeyValuePair<int, int> kv = dicFindFirst.Where(m => m.Value == i).First();
                        addItemAndSpaceToList(listNew, listData, kv.Key);//存在头
                        addItemAndSpaceToList(listNew, listData, i);//中间控制
                        listKeyIdx.Add(kv.Key);//key中记录

                    }
                }


                addItemAndSpaceToList(listNew, listData, FirstMin);
                KeyValuePair<int, int> kvBeginEnd = dicFindFirst.Where(m => m.Key == FirstMin).FirstOrDefault();
                // With the pair (B,D) on A,B,C,D,E, the walk adds B and then D, and the final
                // sweep appends C and E, giving A,B,D,C,E.
                while (kvBeginEnd.Value >= 0)
                {
                    addItemAndSpaceToList(listNew, listData, kvBeginEnd.Value);
                    listKeyIdx.Add(kvBeginEnd.Key);
                    // An end that is itself a head continues the same chain.
                    if (dicFindFirst.ContainsKey(kvBeginEnd.Value))
                    {
                        //next while
                        kvBeginEnd = new KeyValuePair<int, int>(kvBeginEnd.Value, dicFindFirst[kvBeginEnd.Value]);
                    }
                    else
                    {
                        //next while
                        //key比当前大,且最小
                        //1,找到大于当前的最小key
                        int getMin = int.MaxValue;
                        foreach (var kv in dicFindFirst)
                        {
                            if (kv.Key > kvBeginEnd.Value && kv.Key < getMin && !listKeyIdx.Contains(kv.Key))
                            {
                                getMin = kv.Key;
                            }
                        }
                        if (getMin == int.MaxValue) { break; }
                        KeyValuePair<int, int> kvNext = new KeyValuePair<int, int>(getMin, dicFindFirst[getMin]);
                        // Items between the current end and the next head, that head included, are
                        // copied in order. Ends are skipped because they are placed with their own
                        // head.
                        for (int i = kvBeginEnd.Value + 1; i <= kvNext.Key; i++)
                        {
                            if (!dicFindFirst.Values.ToList().Contains(i) && !string.IsNullOrEmpty(listData[i].content))
                            { //添加间隔，未选中
                                addItemAndSpaceToList(listNew, listData, i);
                            }
                        }
                        kvBeginEnd = kvNext;
                        //next while
                    }
                }
                // Everything not yet placed follows in original order, so no non-empty item is
                // lost.
                for (int i = 0; i < listData.Count(); i++)
                {
                    if (!string.IsNullOrEmpty(listData[i].content))
                    { addItemAndSpaceToList(listNew, listData, i); }
                }

                listData.Clear();
                listData.AddRange(listNew);

            }
        }

        /// <summary>
        /// Appends the item and the run of empty-content items right after it. It returns false and
        /// adds nothing if the item is already in the list.
        /// </summary>
        public bool addItemAndSpaceToList(List<CRetTeamAltContentItemDetail> list, List<CRetTeamAltContentItemDetail> listOrigin, int indexContent)
        {
            bool bRet = false;
            if (!list.Contains(listOrigin[indexContent]))
            {
                list.Add(listOrigin[indexContent]);
                for (int j = indexContent + 1; j < listOrigin.Count() && string.IsNullOrEmpty(listOrigin[j].content); j++)//get space
                {
                    list.Add(listOrigin[j]);
                }
                bRet = true;
            }

            return bRet;
        }
    }
}
