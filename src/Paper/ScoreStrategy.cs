/*
 * Base for the per-dimension scorers. It holds the ScoreItem and an optional bullet list, which
 * only the two-argument constructor sets. By default Score returns the item's own score, and
 * subclasses override Score to decide when to award it.
 */
using System.Collections.Generic;

namespace Rain.Paper {
    /// <summary>
    /// 评分策略
    /// </summary>
    public abstract class ScoreStrategy {
        #region 字段
        /// <summary>
        /// 评分项
        /// </summary>
        private ScoreItem _ScoreItem;
        /// <summary>
        /// 题干和选项(ppt)列表
        /// </summary>
        private IList<Problem.Bullet> _Bullets;
        #endregion
        public ScoreStrategy(ScoreItem scoreItem) {
            this._ScoreItem = scoreItem;
        }
        public ScoreStrategy(ScoreItem scoreItem, IList<Problem.Bullet> bullets)
            : this(scoreItem) {
            this._Bullets = bullets;
        }
        /// <summary>
        /// 评分项
        /// </summary>
        public ScoreItem ScoreItem {
            get {
                return this._ScoreItem;
            }
        }
        /// <summary>
        /// 题干和选项(ppt)列表
        /// </summary>
        public IList<Problem.Bullet> Bullets {
            get {
                return this._Bullets;
            }
        }
        /// <summary>
        /// 进行评分
        /// </summary>
        /// <returns>得分</returns>
        public virtual float Score() {
            // With no item the result is 0, and otherwise the item's full score is returned
            // unchanged.
            if (this._ScoreItem != null) {
                return this._ScoreItem.Score;
            }
            return default(float);
        }
    
    }
}
