/// <summary>
/// What a cell holds. Level files and the generator settings use these numbers. None and Empty are
/// one value: a cell without a bubble.
/// </summary>
public enum BubbleType
{
	None = 0,
	Empty = None,
	Red = 1,
	Green = 2,
	Blue = 3,
	Yellow = 4,
	Purple = 5,
	Orange = 6,
	Missing = 7,
	Helper = 8,
	Brick = 9,
	RandomColor = 10,
	Void = 11,
	One = 12,
	Line4 = 13,
	TriangleUp = 14,
	TriangleDown = 15,
	Big01 = 16,
	AllColors = 17,
	Bomb = 18,
	AtomBomb = 19,
	LineBomb = 20,
	EatColors = 21
}
