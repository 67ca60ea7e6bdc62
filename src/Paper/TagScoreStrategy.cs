/*
 * Awards an item's score from the problem tag stored on its shape's underlying slide shape. A
 * missing tag counts as a match for both roles, and a tag naming the other role scores 0.
 */
using Rain.PPTalk;

namespace Rain.Paper {
    /// <summary>
    /// PPT中标记有属性值的评分策略
    /// </summary>
    public class TagScoreStrategy : ScoreStrategy {
        public TagScoreStrategy(ScoreItem scoreItem)
            : base(scoreItem) {

        }
        /// <summary>
        /// 评分
        /// </summary>
        /// <returns>得分</returns>
        public override float Score() {
            float score = 0;
            string tag = string.Empty;
            switch (this.ScoreItem.ScoreElement) {
                case ScoreElement.ProblemBody:
                    tag = PPTTagUtils.GetShapeTag(this.ScoreItem.Shape.PPTShape, PPTTagUtils.PROBLEM_TAG);                    
                    // A shape tagged "ProblemItem" scores 0 here but full in the item case below,
                    // while an untagged shape scores full in both.
                    if ((tag == null) || (tag == "ProblemBody")) {
                        score = this.ScoreItem.Score;
                    }
                    break;
                case ScoreElement.ProblemItem:
                    tag = PPTTagUtils.GetShapeTag(this.ScoreItem.Shape.PPTShape, PPTTagUtils.PROBLEM_TAG);
                    if ((tag == null) || (tag == "ProblemItem")) {
                        score = this.ScoreItem.Score;
                    }
                    break;
            }
            return score;
        }
    }

}
