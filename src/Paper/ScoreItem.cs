/*
 * Scores where a shape sits relative to a vertical list of bullets, and defines the ScoreItem
 * record that names the shape, its bullet, what is scored and the points at stake.
 * LocationScoreStrategy reads ScoreItem and Bullets from its base class. It returns 0, the full
 * ScoreItem.Score, or for ProblemItem a share proportional to the overlap with its bullet. Only
 * vertical positions are compared through Top and Height, with a larger Top lying lower. Bullets
 * is treated as ordered top to bottom, with index 0 as the first and the last index as the lowest.
 */
using System;
using System.Collections.Generic;
using Rain.PPTalk;
using Rain.Problem;

namespace Rain.Paper
{
    public class LocationScoreStrategy : ScoreStrategy
    {
        public LocationScoreStrategy(ScoreItem scoreItem, IList<Bullet> bullets)
            : base(scoreItem, bullets)
        {
        }

        /// <summary>
        /// 计分
        /// </summary>
        /// <returns></returns>
        public override float Score()
        {
            // Returns 0 with no bullets, and also when the shape starts below the bottom of the
            // last bullet. Any ScoreElement other than ProblemBody or ProblemItem falls through
            // the switch and scores 0.
            if (Bullets == null || Bullets.Count == 0) return 0;

            if (ScoreItem.Shape.Top > Bullets[Bullets.Count - 1].Top + Bullets[Bullets.Count - 1].Height)
                return 0;

            float score = 0;
            switch (ScoreItem.ScoreElement)
            {
                case ScoreElement.ProblemBody:
                    {
                        // A body shape scores in full when it lies wholly above the first bullet.
                        // A picture, SmartArt or chart also scores in full when it vertically
                        // encloses at least two bullets: a chart spanning 100–300 with bullets at
                        // 120–150 and 200–230 counts 2.
                        if (ScoreItem.Shape.Top + ScoreItem.Shape.Height <= Bullets[0].Top)
                            score = ScoreItem.Score;
                        else if (ScoreItem.Shape.PPTShape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture ||
                            ScoreItem.Shape.PPTShape.Type == Microsoft.Office.Core.MsoShapeType.msoSmartArt ||
                            ScoreItem.Shape.PPTShape.Type == Microsoft.Office.Core.MsoShapeType.msoChart)
                        {
                            float shapeTop = ScoreItem.Shape.Top;
                            float shapeBottom = ScoreItem.Shape.Top + ScoreItem.Shape.Height;
                            int num = 0;
                            foreach (Bullet bullet in Bullets)
                            {
                                if (bullet.Top >= shapeTop && bullet.Top + bullet.Height <= shapeBottom)
                                    num++;
                                // Counting stops past one because a count of two already decides
                                // the result.
                                if (num > 1)
                                    break;
                            }
                            if (num > 1)
                                score = ScoreItem.Score;
                        }
                    }
                    break;
                case ScoreElement.ProblemItem:
                    {
                        if (ScoreItem.Shape.Top + ScoreItem.Shape.Height <= Bullets[0].Top) return 0;

                        float bulletTop = ScoreItem.Bullet.Top;
                        float bulletBottom = ScoreItem.Bullet.Top + ScoreItem.Bullet.Height;
                        float shapeTop = ScoreItem.Shape.Top;
                        float shapeBottom = ScoreItem.Shape.Top + ScoreItem.Shape.Height;

                        // A strict overlap with the item's own bullet goes to ScoreProblemItem for
                        // a proportional score; edges that only touch do not count.
                        if (bulletBottom > shapeTop && bulletTop < shapeBottom)
                            score = ScoreProblemItem();
                        else
                        {
                            Bullet bullet = null;
                            // Otherwise, find the gap between neighbouring bullets that holds the
                            // whole shape and pick the nearer neighbour. If the upper bullet ends
                            // at 200, the lower starts at 300 and the shape spans 220–270, then up
                            // is 20 and down is 30, so the upper bullet is chosen. Equal distances
                            // pick neither.
                            for (int index = 0; index < Bullets.Count - 1; index++)
                            {
                                Bullet currentBullet = Bullets[index];
                                Bullet nextBullet = Bullets[index + 1];
                                if (ScoreItem.Shape.Top > currentBullet.Top + currentBullet.Height &&
                                    ScoreItem.Shape.Top + ScoreItem.Shape.Height < nextBullet.Top)
                                {
                                    float up = ScoreItem.Shape.Top - currentBullet.Top - currentBullet.Height;
                                    float down = nextBullet.Top - ScoreItem.Shape.Top - ScoreItem.Shape.Height;
                                    if (up < down)
                                        bullet = currentBullet;
                                    else if (down < up)
                                        bullet = nextBullet;
                                    break;
                                }
                            }
                            // Full marks only if the chosen bullet is the very object stored in
                            // ScoreItem.Bullet. A shape that fits no gap, or sits at equal
                            // distances, leaves bullet null and scores 0.
                            if (ReferenceEquals(bullet, ScoreItem.Bullet))
                                score = ScoreItem.Score;
                        }
                    }
                    break;
            }

            return score;
        }

        /// <summary>
        /// A bullet that sticks out above or below the shape earns the share of its height inside
        /// the shape, or Shape.Height over Bullet.Height when it covers the shape. Otherwise it
        /// lies within the shape and earns full marks. Example: Score 10, bullet 100–140, shape
        /// 120–300 gives 10 × 20 / 40 = 5.
        /// </summary>
        private float ScoreProblemItem()
        {
            float score = 0;
            float bulletTop = ScoreItem.Bullet.Top;
            float bulletBottom = ScoreItem.Bullet.Top + ScoreItem.Bullet.Height;
            float shapeTop = ScoreItem.Shape.Top;
            float shapeBottom = ScoreItem.Shape.Top + ScoreItem.Shape.Height;

            if (bulletTop < shapeTop && bulletBottom > shapeTop)
            {
                if (bulletBottom < shapeBottom)
                    score = ScoreItem.Score * (bulletBottom - shapeTop) / ScoreItem.Bullet.Height;
                else
                    score = ScoreItem.Score * ScoreItem.Shape.Height / ScoreItem.Bullet.Height;
            }
            else if (bulletTop < shapeBottom && bulletBottom > shapeBottom)
            {
                if (bulletTop > shapeTop)
                    score = ScoreItem.Score * (shapeBottom - bulletTop) / ScoreItem.Bullet.Height;
                else
                    score = ScoreItem.Score * ScoreItem.Shape.Height / ScoreItem.Bullet.Height;
            }
            else
                score = ScoreItem.Score;
            return score;
        }
    }

    public class ScoreItem//编号、序号
    {
        public ScoreItem()
        {

        }

        /// <summary>
        /// Bullet stays null here; LocationScoreStrategy reads ScoreItem.Bullet of option items, so
        /// those need the five-argument constructor.
        /// </summary>
        public ScoreItem(ScoreDimention scoreDimention, ScoreElement scoreElement, Rain.PPTalk.Shape shape, float score)
            : this()
        {
            ScoreDimention = scoreDimention;
            ScoreElement = scoreElement;
            Shape = shape;
            Score = score;
        }

        public ScoreItem(ScoreDimention scoreDimention, ScoreElement scoreElement, Rain.PPTalk.Shape shape, float score, Rain.Problem.Bullet bullet)
            : this(scoreDimention, scoreElement, shape, score)
        {
            Bullet = bullet;
        }

        public ScoreDimention ScoreDimention { get; set; }//内容、格式
        public ScoreElement ScoreElement { get; set; }//大纲 题干 选项
        public Rain.PPTalk.Shape Shape { get; set; }
        public Rain.Problem.Bullet Bullet { get; set; }
        /// <summary>
        /// The most this item can earn; LocationScoreStrategy returns this value, a fraction of it,
        /// or 0.
        /// </summary>
        public float Score { get; set; }
    }
}
