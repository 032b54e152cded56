-- tabela magazynu LINQ to SQL (Wpisy.cs, wpis.designer.cs)
CREATE TABLE Wpisy
(
    ID int NOT NULL PRIMARY KEY,
    NazwaUżytkownika nvarchar(50) NOT NULL,
    Treść ntext NOT NULL,
    Data datetime NOT NULL,
    AdresIP nvarchar(16) NOT NULL
);
