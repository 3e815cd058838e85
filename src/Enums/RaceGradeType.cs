// Race grades in race_grade numbers (Define.RACE_GRADE_TYPE): maiden 2, G3 9, G2 10, G1 11.
public enum RaceGradeType
{
    maiden = 2,
    grade_3 = 9,
    grade_2 = 10,
    grade_1 = 11,
    GII = grade_2,
    GI = grade_1,
    legend = 12
}
