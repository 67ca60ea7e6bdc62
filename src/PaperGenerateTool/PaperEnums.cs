/*
 * Enumerations for paper generation: where answers, explanations and scores are placed, how
 * options are laid out, which kind each question is, and the steps of a state machine.
 */
namespace Rain.PaperGenerateTool
{
    /// <summary>
    /// Explicit values fix each member's integer, so inserting a member does not renumber the
    /// others.
    /// </summary>
    public enum ANSWER_TYPE
    {
        NONE = 0,
        EVERY_QUESTION_DEPENDENCY = 1,
        EVERY_QUESTION_IN_MAINTITLE = 2,
        AGGRESSION_FRONT = 3,
        AGGRESSION_FINAL = 4,
        EVERY_QUESTION_IN_ID = 5
    }

    public enum EXPLAIN_TYPE
    {
        EVERY_QUESTION = 0,
        AGGRESSION_FINAL = 1
    }

    public enum OPTION_TYPE
    {
        SINGLE_LINE = 0,
        ALL_IN_LINE = 1,
        MULTI_IN_LINE = 2
    }

    public enum QUESTION_TYPE
    {
        SINGLE_CHOICE = 0,
        MULTI_CHOICE = 1,
        GAP_FILLING = 2,
        SUBJECTIVE_TOPIC = 3,
        JUDGEMENT = 4,
        INFORMATION = 5,
        TYPE_INFORMATION = 6,
        PAPER_TITLE = 7,
        POLLING = 8,
        POLLING_MULTI = 9
    }

    public enum SCORE_TYPE
    {
        EVERY_QUESTION = 0,
        AGGRESSION_FRONT = 1
    }

    public enum STATE_MACHINE
    {
        START = 0,
        MAIN_TITLE = 1,
        OPTION = 2,
        ANSWER = 3,
        EXPLAIN = 4,
        SCORE = 5
    }
}
