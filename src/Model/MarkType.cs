/*
 * Grade marks with explicit values from 1 to 13; none is 0, 7, 8 or 9.
 */
namespace FillBlank.Model
{
    public enum MarkType
    {
        _5отлично = 13,
        _4хорошо = 12,
        _3удовл_ = 11,
        _2неуд_ = 10,
        отлично = 6,
        хорошо = 5,
        удовлетворительно = 4,
        зачтено = 3,
        неудовл_ = 2,
        x = 1
    }
}
