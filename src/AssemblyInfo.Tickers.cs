// The tests reach the ticker queue's internal rules (TickerList).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ace.Tests")]
