/*
 * Works out, for each shape, whether it best fits the problem-body role or one of the bullets, and
 * reports that best fit. Score builds one ScoreItem for each element, shape and dimension, with
 * one more per bullet for the item element. It adds each item's strategy result into a per-shape
 * body total and a per-shape, per-bullet total. It then turns those totals into ScoreResult lists
 * keyed by shape. GetScoreResult only reads those lists, so Score must run first or it returns
 * null. The bullet list, sorted by Top in the constructor, is handed to every location strategy.
 */
using System;
using System.Collections.Generic;
using Rain.PPTalk;
using Rain.Problem;

namespace Rain.Paper {
    /// <summary>
    /// 题目评分处理类
    /// </summary>
    public class ScoreManager {
        #region 字段

        #region 相关实体
        /// <summary>
        /// PPT列表
        /// </summary>
        IList<Shape> _Shapes;
        /// <summary>
        /// 题干或选项(PPT)列表
        /// </summary>
        List<Bullet> _Bullets;
        #endregion
        /// <summary>
        /// 评分维度列表
        /// </summary>
        List<ScoreDimention> _ScoreDimentions;
        /// <summary>
        /// 评分元素列表
        /// </summary>
        List<ScoreElement> _ScoreElements;
        /// <summary>
        /// 题干当前评得之分
        /// </summary>
        Dictionary<Shape, float> _Shape2ScoreProblemBody = new Dictionary<Shape, float>();
        /// <summary>
        /// 题干选项当前评得之分
        /// </summary>
        Dictionary<Shape, Dictionary<Bullet, float>> _Shape2ScoreProblemItem = new Dictionary<Shape, Dictionary<Bullet, float>>();
        /// <summary>
        /// 评分结果集合
        /// </summary>
        Dictionary<Shape, List<ScoreResult>> _ScoreResultHash = new Dictionary<Shape, List<ScoreResult>>();
        #endregion
        /// <summary>
        /// The caller's bullet list is kept, not copied, and the Sort below reorders it in place
        /// into ascending Top. The caller sees the new order, and LocationScoreStrategy later
        /// receives this same sorted list.
        /// </summary>
        public ScoreManager(IList<Shape> shapes, List<Bullet> bullets) {
            this._Shapes = shapes;
            this._Bullets = bullets;
            // 初始化
            _ScoreDimentions = new List<ScoreDimention>() { ScoreDimention.Location, ScoreDimention.Tag };
            _ScoreElements = new List<ScoreElement>() { ScoreElement.ProblemBody, ScoreElement.ProblemItem };
            // 根据点数由小到大排序，方便位置评分处理
            this._Bullets.Sort(CompareBullet);
        }

        /// <summary>
        /// 对题目进行评分处理
        /// </summary>
        public void Score() {
            // 各个评分项
            Dictionary<Shape, List<ScoreItem>> caseShape2ScoreItems = new Dictionary<Shape, List<ScoreItem>>();
            // 评分元素平均分
            float scoreElementAverage = 1f / _ScoreDimentions.Count;            
            // Each item's weight is 1 divided by the number of dimensions, so 0.5 with Location
            // and Tag. Per shape this makes 2 body items plus 2 × B item items. With 3 bullets
            // that is 2 + 6 = 8 items.
            foreach (ScoreElement element in _ScoreElements) {
                foreach (Shape shape in this._Shapes) {
                    if(!caseShape2ScoreItems.ContainsKey(shape)){
                        caseShape2ScoreItems[shape] = new List<ScoreItem>();
                    }
                    foreach (ScoreDimention dimention in _ScoreDimentions) {
                        // 题干不需分点进行评分
                        if (element == ScoreElement.ProblemBody) {
                            ScoreItem scoreItem = new ScoreItem(dimention, element, shape, scoreElementAverage);
                            caseShape2ScoreItems[shape].Add(scoreItem);
                        } 
                        // 题干选项分点进行评分
                        else {
                            foreach (Bullet bullet in this._Bullets) {
                                ScoreItem scoreItem = new ScoreItem(dimention, element, shape, scoreElementAverage, bullet);
                                caseShape2ScoreItems[shape].Add(scoreItem);
                            }
                        }
                    }
                }
            }

            // 要评分的评分项
            List<ScoreItem> scoreItems = new List<ScoreItem>();
            // Order is irrelevant to the totals, because every strategy result is only added to a
            // running sum.
            foreach (KeyValuePair<Shape, List<ScoreItem>> kvp in caseShape2ScoreItems) {
                scoreItems.AddRange(kvp.Value);
            }
            // 进行评分
            Score(scoreItems);
        }

        /// <summary>
        /// 对指定评分项进行评分
        /// </summary>
        /// <param name="scoreItems">评分项</param>
        private void Score(List<ScoreItem> scoreItems) {
            // 遍历指定评分项进行评分
            foreach (ScoreItem scoreItem in scoreItems) {
                // 计算当前PPT得之题干相应分值项即分数
                if (!this._Shape2ScoreProblemBody.ContainsKey(scoreItem.Shape)) {
                    // Every shape gets a body total, even when all its strategies return 0, so
                    // every scored shape later yields a body result.
                    this._Shape2ScoreProblemBody[scoreItem.Shape] = 0;
                }
                // 计算当前PPT包含的选项得之选项相应分值项即分数
                if (!this._Shape2ScoreProblemItem.ContainsKey(scoreItem.Shape)) {
                    this._Shape2ScoreProblemItem[scoreItem.Shape] = new Dictionary<Bullet, float>();
                }
                // Body items are built without a bullet, so only item-element entries get a
                // per-bullet slot.
                if (scoreItem.ScoreElement == ScoreElement.ProblemItem &&
                    !this._Shape2ScoreProblemItem[scoreItem.Shape].ContainsKey(scoreItem.Bullet)) {
                    this._Shape2ScoreProblemItem[scoreItem.Shape][scoreItem.Bullet] = 0;
                }
                // 评分策略
                ScoreStrategy scoreStrategy = null;
                // The dimension picks the strategy. Tag needs only the item, while Location also
                // gets the sorted bullet list.
                switch (scoreItem.ScoreDimention) {
                    case ScoreDimention.Tag:
                        scoreStrategy = new TagScoreStrategy(scoreItem);
                        break;
                    case ScoreDimention.Location:
                        scoreStrategy = new LocationScoreStrategy(scoreItem, this._Bullets);
                        break;
                }
                // 进行评分
                if (scoreItem.ScoreElement == ScoreElement.ProblemBody) {
                    // Totals sum across both dimensions. A shape with no problem tag gets 0.5 from
                    // Tag for its body, plus whatever Location returns.
                    this._Shape2ScoreProblemBody[scoreItem.Shape] += scoreStrategy.Score();
                } else {
                    this._Shape2ScoreProblemItem[scoreItem.Shape][scoreItem.Bullet] += scoreStrategy.Score();
                }
            }
            // 得到评分结果
            foreach (KeyValuePair<Shape, float> kvp in this._Shape2ScoreProblemBody) {
                // Each shape gets one body result here and then one result per bullet below, all
                // appended to the shape's list. With 3 bullets a shape holds 4 results that
                // compete in GetScoreResult.
                ScoreResult scoreResult = new ScoreResult() {
                    Shape = kvp.Key,
                    Score = kvp.Value,
                    ScoreElement = ScoreElement.ProblemBody
                };
                if (!this._ScoreResultHash.ContainsKey(kvp.Key)) {
                    this._ScoreResultHash[kvp.Key] = new List<ScoreResult>();
                }
                this._ScoreResultHash[kvp.Key].Add(scoreResult);
            }
            foreach (KeyValuePair<Shape, Dictionary<Bullet, float>> kvp in this._Shape2ScoreProblemItem) {
                foreach (KeyValuePair<Bullet, float> kvp2 in kvp.Value) {
                    ScoreResult scoreResult = new ScoreResult() {
                        Shape = kvp.Key,
                        Score = kvp2.Value,
                        ScoreElement = ScoreElement.ProblemItem,
                        Bullet = kvp2.Key
                    };
                    if (!this._ScoreResultHash.ContainsKey(kvp.Key)) {
                        this._ScoreResultHash[kvp.Key] = new List<ScoreResult>();
                    }
                    this._ScoreResultHash[kvp.Key].Add(scoreResult);
                }
            }
        }

        /// <summary>
        /// 根据PPT对象提取评分最高的评分结果
        /// </summary>
        /// <param name="shape">PPT</param>
        /// <returns>评分结果</returns>
        public ScoreResult GetScoreResult(Shape shape) {
            // The stored list is sorted in place into descending score. A winner is returned only
            // if it beats the runner-up strictly. A lone result is returned only if its score is
            // above 0. For example, [0.5, 1.0, 0.5] becomes [1.0, 0.5, 0.5] and yields the 1.0
            // result, while [1.0, 1.0] yields null.
            if (!this._ScoreResultHash.ContainsKey(shape)) {
                return null;
            }
            List<ScoreResult> scoreResults = this._ScoreResultHash[shape];
            scoreResults.Sort(CompareScoreResult);
            ScoreResult scoreResult = null;
            if ((scoreResults.Count == 1 && scoreResults[0].Score > 0) ||
                (scoreResults .Count > 1 && scoreResults[0].Score > scoreResults[1].Score)) {
                scoreResult = scoreResults[0];
            }
            return scoreResult;
        }

        /// <summary>
        /// 比较评分结果
        /// </summary>
        /// <param name="A">评分结果A</param>
        /// <param name="B">评分结果B</param>
        /// <returns>评分结果A与B的分值排序</returns>
        private int CompareScoreResult(ScoreResult A, ScoreResult B) {
            // The operands are swapped so that List.Sort orders higher scores first.
            return B.Score.CompareTo(A.Score);
        }

        /// <summary>
        /// 比较Bullet
        /// </summary>
        /// <param name="A">Bullet A</param>
        /// <param name="B">Bullet B</param>
        /// <returns>A与B的顶部距离的比较结果</returns>
        private int CompareBullet(Bullet A, Bullet B) {
            // Smaller Top values come first, which gives the ascending order the constructor
            // relies on.
            return A.Top.CompareTo(B.Top);
        }
    }

    /// <summary>
    /// 评分结果
    /// </summary>
    public class ScoreResult {
        /// <summary>
        /// PPT
        /// </summary>
        public Shape Shape { get; set; }
        /// <summary>
        /// 分数
        /// </summary>
        public float Score { get; set; }
        /// <summary>
        /// 评分元素(题干/选项)
        /// </summary>
        public ScoreElement ScoreElement { get; set; }
        /// <summary>
        /// 若为评分元素为选项时的选项对象
        /// </summary>
        public Bullet Bullet { get; set; }
    }
}
