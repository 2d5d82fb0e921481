/// <summary>
/// Country names indexed by (int)Countries: English and Russian.
/// </summary>
public static class CountriesHelper
{
	/// <summary>
	/// The index is the lookup key. Index 0 is "Unknown" and the entries run to 64, so 55 is
	/// "Russia". An index outside 0..64 throws IndexOutOfRangeException.
	/// </summary>
	public static readonly string[] All =
	{
		"Unknown", "Albania", "Algeria", "Argentina", "Armenia", "Australia", "Austria", "Azerbaijan", "Belarus",
		"Belgium", "Bosnia and Herzegovina", "Brazil", "Bulgaria", "Cameroon", "Canada", "Chile", "China",
		"Colombia", "Costa Rica", "Croatia", "Czech Republic", "Denmark", "Ecuador", "Egypt", "England",
		"Estonia", "Finland", "France", "Georgia", "Germany", "Ghana", "Greece", "Hungary",
		"Iceland", "Iran", "Ireland", "Israel", "Italy", "Ivory Coast", "Japan", "Kazakhstan",
		"Latvia", "Lithuania", "Mexico", "Moldova", "Montenegro", "Morocco", "Netherlands", "Nigeria",
		"Norway", "Paraguay", "Peru", "Poland", "Portugal", "Romania", "Russia", "Scotland",
		"Serbia", "Slovakia", "Slovenia", "Spain", "Sweden", "Switzerland", "Turkey", "Ukraine",
	};

	/// <summary>
	/// Must stay aligned with All entry for entry, so 55 is "Россия". A country added to one array
	/// goes at the same index in the other.
	/// </summary>
	public static readonly string[] Russian =
	{
		"Неизвестно", "Албания", "Алжир", "Аргентина", "Армения", "Австралия", "Австрия", "Азербайджан", "Беларусь",
		"Бельгия", "Босния и Герцеговина", "Бразилия", "Болгария", "Камерун", "Канада", "Чили", "Китай",
		"Колумбия", "Коста-Рика", "Хорватия", "Чехия", "Дания", "Эквадор", "Египет", "Англия",
		"Эстония", "Финляндия", "Франция", "Грузия", "Германия", "Гана", "Греция", "Венгрия",
		"Исландия", "Иран", "Ирландия", "Израиль", "Италия", "Кот-д'Ивуар", "Япония", "Казахстан",
		"Латвия", "Литва", "Мексика", "Молдова", "Черногория", "Марокко", "Нидерланды", "Нигерия",
		"Норвегия", "Парагвай", "Перу", "Польша", "Португалия", "Румыния", "Россия", "Шотландия",
		"Сербия", "Словакия", "Словения", "Испания", "Швеция", "Швейцария", "Турция", "Украина",
	};
}
