-- Procedures that only the BaseDataAccess tests call.
CREATE TABLE test_note (id INT AUTO_INCREMENT PRIMARY KEY, note VARCHAR(50), amount INT);

DELIMITER //
CREATE PROCEDURE test_note_add(IN note VARCHAR(50), IN amount INT)
BEGIN
    INSERT INTO test_note (note, amount) VALUES (note, amount);
END //

CREATE PROCEDURE test_note_clear()
BEGIN
    DELETE FROM test_note;
END //

CREATE PROCEDURE test_note_list(IN minimum INT)
BEGIN
    SELECT id, note, amount FROM test_note WHERE amount >= minimum ORDER BY id;
    SELECT COUNT(*) AS total FROM test_note;
END //

CREATE PROCEDURE test_note_total(IN minimum INT, OUT total INT, INOUT label VARCHAR(50))
BEGIN
    SELECT SUM(amount) INTO total FROM test_note WHERE amount >= minimum;
    SET label = CONCAT(label, '!');
    SELECT id FROM test_note WHERE amount >= minimum ORDER BY id;
    SELECT note FROM test_note WHERE amount >= minimum ORDER BY id;
END //
DELIMITER ;
