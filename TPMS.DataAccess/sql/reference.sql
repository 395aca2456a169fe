-- Reference rows for the tables that the migrations create; run after them.
INSERT INTO `Manufacturier` (`Id`, `Id_manufacturier`, `Marque`) VALUES (1, 1, 'Manufacturier 1'), (2, 2, 'Manufacturier 2');
